using System;
using System.ComponentModel;
using System.Diagnostics;
using BuildingBlocks.Services.OnScreenKeyboard;

namespace Infrastructure.Services.OnScreenKeyboard
{
    /// <summary>
    /// The on-screen keyboard as a program of the operating system: shown by starting it, hidden by
    /// ending the process started. A derived service names the program.
    /// </summary>
    public abstract class AbstractOnScreenKeyboardService : IOnScreenKeyboardService
    {
        private Process keyboard;

        /// <summary>
        /// Whether the keyboard started by this service still runs.
        /// </summary>
        public bool IsKeyboardVisible
        {
            get
            {
                try
                {
                    return keyboard is not null && !keyboard.HasExited;
                }
                catch (InvalidOperationException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Starts the keyboard unless it runs; nothing happens where the system has none.
        /// </summary>
        public void ShowKeyboard()
        {
            if (IsKeyboardVisible)
            {
                return;
            }

            try
            {
                keyboard?.Dispose();
                keyboard = Process.Start(CreateStartInfo());
            }
            catch (Exception ex) when (ex is Win32Exception or InvalidOperationException)
            {
                keyboard = null;
            }
        }

        /// <summary>
        /// Ends the keyboard started by this service.
        /// </summary>
        public void HideKeyboard()
        {
            if (IsKeyboardVisible)
            {
                try
                {
                    keyboard.Kill(true);
                }
                catch (Exception ex) when (ex is Win32Exception or InvalidOperationException)
                {
                }
            }

            keyboard?.Dispose();
            keyboard = null;
        }

        /// <summary>
        /// How to start the system's on-screen keyboard.
        /// </summary>
        protected abstract ProcessStartInfo CreateStartInfo();
    }
}
