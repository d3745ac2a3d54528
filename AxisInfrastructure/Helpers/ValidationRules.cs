using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace AxisInfrastructure.Helpers
{
    /// <summary>
    /// The validation rules registered on one object (view model or model) for its
    /// <see cref="INotifyDataErrorInfo"/>: per property, a check that tells the value is invalid and
    /// the error (the text of its localization key).
    /// A change of a property re-raises ErrorsChanged for it, so the view asks again.
    /// </summary>
    internal sealed class ValidationRules
    {
        private readonly Dictionary<string, List<(Func<bool> isInvalid, string errorKey)>> rules = new();
        private readonly object owner;
        private readonly Func<string, string>? localize;

        /// <param name="owner">Object whose properties are checked (the sender of ErrorsChanged).</param>
        /// <param name="localize">Turns an error key into its text; without it the program's translation service does.</param>
        public ValidationRules(INotifyPropertyChanged owner, Func<string, string>? localize = null)
        {
            this.owner = owner;
            this.localize = localize ?? (key => (Splat.Locator.Current.GetService(typeof(BuildingBlocks.Services.Translation.ITranslationService))
                as BuildingBlocks.Services.Translation.ITranslationService)?.LocalizeInterface(key) ?? key);
            owner.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName is not null && rules.ContainsKey(e.PropertyName))
                {
                    ErrorsChanged?.Invoke(this.owner, new DataErrorsChangedEventArgs(e.PropertyName));
                }
            };
        }

        /// <summary>Raised when the errors of a property may have changed.</summary>
        public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged;

        /// <summary>Gets a value indicating whether any registered check fails.</summary>
        public bool HasErrors => rules.Values.Any(list => list.Any(r => r.isInvalid()));

        /// <summary>Registers a check of a property and raises ErrorsChanged for it.</summary>
        public void Register(string propertyName, Func<bool> isInvalid, string errorKey)
        {
            if (!rules.TryGetValue(propertyName, out var list))
            {
                rules[propertyName] = list = new();
            }

            list.Add((isInvalid, errorKey));
            ErrorsChanged?.Invoke(owner, new DataErrorsChangedEventArgs(propertyName));
        }

        /// <summary>Gets the errors of a property (of every property when the name is empty).</summary>
        public IEnumerable GetErrors(string? propertyName)
        {
            IEnumerable<(Func<bool> isInvalid, string errorKey)> checks = string.IsNullOrEmpty(propertyName)
                ? rules.Values.SelectMany(l => l)
                : rules.TryGetValue(propertyName, out var list) ? list : Enumerable.Empty<(Func<bool>, string)>();
            return checks.Where(r => r.isInvalid()).Select(r => localize(r.errorKey)).ToList();
        }
    }
}
