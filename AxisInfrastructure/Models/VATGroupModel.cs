/*
 * Wraps an AxisVATGroup domain object as a bindable VAT group model whose property setters call
 * the object's Update methods and then raise ReactiveUI change notifications. ParseTo converts the
 * model into other VAT representations, Create builds a model from a VATGroup, and Clone and Copy
 * duplicate or overwrite its values. Equality is by value over Id, Name, Code and Value.
 */
using AxisDomain.Nomenclatures;
using AxisInfrastructure.Interfaces;
using BuildingBlocks.Repositories.Models;
using DataBase.Entities;
using Infrastructure.Extensions;
using Infrastructure.Models.BaseModels;
using PrinterService.Models;
using ReactiveUI;
using System;

namespace AxisInfrastructure.Models
{
    public class VATGroupModel : BaseModel, IAxisVATGroup
    {
        private readonly AxisVATGroup axisVAT;

        public VATGroupModel(AxisVATGroup axisVAT)
        {
            this.axisVAT = axisVAT;
        }

        /// <summary>
        /// Builds a new AxisVATGroup from the base group's values, converting Id to uint to match
        /// the domain object's Id.
        /// </summary>
        public VATGroupModel(IBaseVATGroup baseVATGroup) : this(new AxisVATGroup((uint)baseVATGroup.Id, baseVATGroup.Name, baseVATGroup.Code, baseVATGroup.Value))
        { }

        #region Properties

        public int Id { get => (int)axisVAT.Id; set { axisVAT.UpdateId((uint)value); this.RaisePropertyChanged(nameof(Id)); } }
        public string Name { get => axisVAT.Name; set { axisVAT.UpdateName(value); this.RaisePropertyChanged(nameof(Name)); } }
        public string Code { get => axisVAT.Code; set { axisVAT.UpdateCode(value); this.RaisePropertyChanged(nameof(Code)); } }
        public decimal Value { get => axisVAT.VATValue; set { axisVAT.UpdateValue(value); this.RaisePropertyChanged(nameof(Value)); } }

        #endregion


        /// <summary>
        /// Only three targets are handled; any other T falls through to the NotImplementedException
        /// below.
        /// </summary>
        public T ParseTo<T>()
        {
            var typeOfT = typeof(T);

            if (typeOfT is not null)
            {
                if (typeOfT == typeof(AxisVATGroup))
                {
                    // Returns a clone rather than the wrapped instance itself.
                    return (T)Convert.ChangeType(axisVAT.Clone(), typeof(T));
                }
                else if (typeOfT == typeof(VATGroup))
                {
                    // Id is set after construction because the VATGroup constructor takes only
                    // name, code and value.
                    return (T)Convert.ChangeType(new VATGroup(Name, Code, Value) { Id = Id }, typeof(T));
                }
                else if (typeOfT == typeof(VATModel))
                {
                    // Id is passed as its string form, so 3 becomes "3", and Value goes through
                    // MathRound with 2.
                    return (T)Convert.ChangeType(new VATModel(Id.ToString(), Name, Value.MathRound(2)), typeof(T));
                } 
            }

            throw new NotImplementedException($"Casting to {typeof(T)} is not implemented!");
        }

        /// <summary>
        /// Does not use this instance's state; only a VATGroup input is accepted, and any other
        /// type throws NotImplementedException naming that type.
        /// </summary>
        public IAxisVATGroup Create(object baseData)
        {
            if (baseData is VATGroup vATGroup)
            {
                return new VATGroupModel(vATGroup);
            }

            throw new NotImplementedException($"Casting from {baseData.GetType()} is not implemented!");
        }

        public IAxisVATGroup Clone()
        {
            // Wraps a clone of the backing object, so the new model and this one do not share the
            // same AxisVATGroup.
            return new VATGroupModel(this.axisVAT.Clone() as AxisVATGroup);
        }

        /// <summary>
        /// Each assignment goes through a setter, so four change notifications fire in the order
        /// Id, Name, Code, Value.
        /// </summary>
        public void Copy(IAxisVATGroup data)
        {
            Id = data.Id;
            Name = data.Name;
            Code = data.Code;
            Value = data.Value;
        }

        public override bool Equals(object obj)
        {
            // Delegates to the == operator, so equality is by value, not by reference.
            return obj is not null && obj is VATGroupModel model && this == model;
        }

        /// <summary>
        /// When both sides are non-null, the four properties are compared. If either side is null,
        /// object.Equals returns true only when both are null.
        /// </summary>
        public static bool operator ==(VATGroupModel model1, VATGroupModel model2)
        {
            return !(object.Equals(model1, null) || object.Equals(model2, null))
                ? model1.Id == model2.Id &&
                  model1.Name == model2.Name &&
                  model1.Code == model2.Code &&
                  model1.Value == model2.Value
                : object.Equals(model1, model2);
        }

        public static bool operator !=(VATGroupModel model1, VATGroupModel model2)
        {
            return !(model1 == model2);
        }
    }
}
