using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BuildingBlocks.Repositories;
using BuildingBlocks.Services.Serialization;

namespace Infrastructure.Services.Serialization
{
    /// <summary>
    /// View settings (column widths, filters, sort) of one screen at a time: a derived service lists
    /// the keys of each group with their first values in <see cref="InitSerializationData"/>.
    /// </summary>
    /// <typeparam name="TGroup">Groups (screens).</typeparam>
    /// <typeparam name="TKey">Keys.</typeparam>
    public abstract class AbstractSerializationService<TGroup, TKey> : ISerializationService<TGroup, TKey>
    {
        /// <summary>
        /// Storage of the values.
        /// </summary>
        protected readonly ISerializationRepository storage;

        /// <summary>
        /// Elements of the current group.
        /// </summary>
        protected Dictionary<TKey, ISerializationElement> serializationData;

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractSerializationService{TGroup, TKey}"/> class.
        /// </summary>
        /// <param name="storage">Storage of the values.</param>
        protected AbstractSerializationService(ISerializationRepository storage)
        {
            this.storage = storage;
            serializationData = new Dictionary<TKey, ISerializationElement>();
        }

        /// <summary>
        /// Element of a key of the current group (<see cref="KeyNotFoundException"/> for a key the
        /// group doesn't hold).
        /// </summary>
        public ISerializationElement this[TKey key] => serializationData[key];

        /// <summary>
        /// Builds the elements of the group with their stored values.
        /// </summary>
        public abstract void InitSerializationData(TGroup group);

        /// <summary>
        /// Stores the values of the current group.
        /// </summary>
        public void Update()
        {
            List<SerializationElement<TGroup, TKey>> elements = serializationData.Values.OfType<SerializationElement<TGroup, TKey>>().ToList();
            Task.Run(async () =>
            {
                foreach (SerializationElement<TGroup, TKey> element in elements)
                {
                    await element.Save();
                }
            }).GetAwaiter().GetResult();
        }
    }
}
