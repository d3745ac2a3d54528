using Newtonsoft.Json;

namespace Infrastructure.Helpers.Json
{
    /// <summary>
    /// JSON helpers for server answers.
    /// </summary>
    public static class JsonExtensions
    {
        /// <summary>
        /// Reads <paramref name="json"/> as <typeparamref name="T"/>, creating the object through
        /// <paramref name="creator"/>; null when the text is empty or not such an object.
        /// </summary>
        public static T ToClass<T>(this string json, JsonConverter creator) where T : class
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(json, creator);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
