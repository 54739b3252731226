using System;
using System.Text.RegularExpressions;

namespace GalsaVan.Calbeto {
    public partial class ProjectShortName {

        /// <summary>
        /// Anchored, so the whole code must match; an empty string fails the one-or-more rule.
        /// </summary>
        [GeneratedRegex(@"^([0-9a-zA-Zа-яА-Я_]+)$")]
        private static partial Regex RegexProjectShortNameValidate();
        public static readonly Regex regexProjectShortNameValidate = RegexProjectShortNameValidate();

        /// <summary>
        /// Placeholder that the constructor always overwrites or throws over.
        /// </summary>
        private string _projectShortName = "[uninitialised]";

        public ProjectShortName(string value) => set(value);

        public string get() => _projectShortName;
        /// <summary>
        /// Returns true when the new code equals the previous one, false when it changed; a
        /// rejected code throws before any change, so the old value stays.
        /// </summary>
        public bool set(string value) {
            string oldProjectShortName = _projectShortName;
            if (!regexProjectShortNameValidate.IsMatch(value)) {
                throw new ArgumentException($"Неправильное сокращённое название проекта: «{value}», оно должно соответствовать: «{regexProjectShortNameValidate.ToString()}»!");
            }
            _projectShortName = value;
            return string.Equals(oldProjectShortName, _projectShortName);
        }
    }
}
