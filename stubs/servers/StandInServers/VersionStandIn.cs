// Stand-in for the version server (GET /api/version/getlastversion/): answers with the last version it is given on
// the command line (--last-version) or in its data file (version.json).
using System.IO;
using System.Net;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StandInServers
{
    /// <summary>
    /// Answers the version request in the JSON the program's activation service reads ("version", "publicationdate",
    /// "link", "updaterequired", "error", "message").
    /// </summary>
    public sealed class VersionStandIn
    {
        private readonly JsonObject answer;

        private VersionStandIn(JsonObject answer) => this.answer = answer;

        /// <summary>
        /// The answer held in <paramref name="file"/> (when it exists), its "version" replaced by
        /// <paramref name="lastVersion"/> when one is given.
        /// </summary>
        public static VersionStandIn Load(string file, string lastVersion)
        {
            JsonObject answer = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
            if (!string.IsNullOrWhiteSpace(lastVersion))
            {
                answer["version"] = lastVersion.Trim();
            }

            if (!answer.ContainsKey("version"))
            {
                throw new System.ArgumentException($"No last version: give --last-version or a \"version\" in {file}.");
            }

            answer["error"] = 0;
            return new VersionStandIn(answer);
        }

        /// <summary>
        /// The last version.
        /// </summary>
        public Answer GetLastVersion() =>
            new Answer(HttpStatusCode.OK, "application/json; charset=utf-8", answer.ToJsonString());
    }
}
