/*
 * Describes an entry of the main menu: its title, explanation, tooltip, icon, view-model path and
 * shown Avalonia control. It also carries a hot key with its modifier, and flags for selection,
 * single instance and full screen. Title, hot key, content and selection are changed only through
 * the Update methods.
 */
using Avalonia.Controls;
using Avalonia.Input;

namespace AxisInfrastructure.Interfaces
{
    public interface IMainMenuItem
    {
        bool IsSelected { get; }
        string Title { get; }
        string MenuExplanation { get; }
        string ViewModelPath { get; }
        /// <summary>
        /// Null until content is given through UpdateContent.
        /// </summary>
        Control? Content { get; }
        Key HotKey { get; }
        KeyModifiers HotKeyModifier { get; }
        string ToolTip { get; }
        string IconPath { get; }
        bool IsSingleton { get; }
        bool IsFullScreenMode { get; }

        void UpdateSelection(bool selected);
        void UpdateTitle(string title);
        void UpdateHotKey(Key hotKey);
        void UpdateHotKeyModifier(KeyModifiers modifier);
        void UpdateContent(Control content);
    }
}
