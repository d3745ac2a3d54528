using System;
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Repositories.Models;
using Infrastructure.Models.BaseModels;
using ReactiveUI;

namespace AxisInfrastructure.Models
{
    /// <summary>
    /// A code (barcode) of an item in one of its measures, with how many base units that measure holds.
    /// </summary>
    public class ItemCodeModel : BaseModel, IAxisItemCode
    {
        private int id;
        private string code;
        private string measure;
        private double multiplier;

        public ItemCodeModel(int id, string code, string measure, double multiplier)
        {
            this.id = id;
            this.code = code ?? string.Empty;
            this.measure = measure ?? string.Empty;
            this.multiplier = multiplier;
        }

        public ItemCodeModel(IBaseItemCode code) : this(code.Id, code.Code, code.Measure, code.Multiplier)
        {
        }

        /// <inheritdoc/>
        public event Action<IAxisItemCode, double> InvalidMultiplier;

        /// <inheritdoc/>
        public int Id { get => id; set => this.RaiseAndSetIfChanged(ref id, value); }

        /// <inheritdoc/>
        public string Code { get => code; set => this.RaiseAndSetIfChanged(ref code, value); }

        /// <inheritdoc/>
        public string Measure { get => measure; set => this.RaiseAndSetIfChanged(ref measure, value); }

        /// <summary>
        /// Gets or sets the number of base units in this measure; a value not above 0 is refused
        /// and reported through <see cref="InvalidMultiplier"/>.
        /// </summary>
        public double Multiplier
        {
            get => multiplier;
            set
            {
                if (value <= 0)
                {
                    InvalidMultiplier?.Invoke(this, value);
                    return;
                }

                this.RaiseAndSetIfChanged(ref multiplier, value);
            }
        }

        /// <inheritdoc/>
        public int TempIdentifier { get; set; }

        /// <inheritdoc/>
        public IAxisItemCode Create(object baseData) => baseData is IBaseItemCode code
            ? new ItemCodeModel(code)
            : throw new NotImplementedException($"Casting from {baseData?.GetType()} is not implemented!");

        /// <inheritdoc/>
        public TOut ParseTo<TOut>() => this is TOut result ? result : throw new NotImplementedException($"Casting to {typeof(TOut)} is not implemented!");

        /// <inheritdoc/>
        public IAxisItemCode Clone() => new ItemCodeModel(id, code, measure, multiplier) { TempIdentifier = TempIdentifier };

        /// <inheritdoc/>
        public void Copy(IAxisItemCode data)
        {
            Id = data.Id;
            Code = data.Code;
            Measure = data.Measure;
            Multiplier = data.Multiplier;
            TempIdentifier = data.TempIdentifier;
        }
    }
}
