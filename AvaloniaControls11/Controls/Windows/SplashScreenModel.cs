using System;
using System.Reactive;
using System.Reactive.Threading.Tasks;
using System.Reactive.Linq;
using Avalonia.Layout;
using Avalonia.Media;


using ReactiveUI;

namespace AvaloniaControls11.Controls.Windows
{
    /// <summary>
    /// Модель представления экрана "флаг"
    /// </summary>
    public class SplashScreenModel : ReactiveObject
    {
        /// <summary>
        /// Интерфейс сервиса прогресса загрузки данных
        /// </summary>
        private readonly ILoading loading;

        /// <summary>
        /// Путь к изображению фона
        /// </summary>
        private string backgroundPath;

        /// <summary>
        /// Один процент от ширины полосы прогресса
        /// </summary>
        private int progress;

        /// <summary>
        /// Информация о прогрессе
        /// </summary>
        private string message;

        /// <summary>
        /// Выравнивание прогресса и информации по горизонтали
        /// </summary>
        private HorizontalAlignment horizontalAlignment;

        /// <summary>
        /// Цвет текста
        /// </summary>
        private IBrush foreground;

        /// <summary>
        /// Толщина шрифта информации
        /// </summary>
        private FontWeight fontWeight;

        /// <summary>
        /// Размер шрифта информации
        /// </summary>
        private double fontSize;

        /// <summary>
        /// Вызывает конструктор модели представления экрана "флаг"
        /// </summary>
        /// <param name="backgroundPath">Путь к изображению фона</param>
        /// <param name="loading">Интерфейс сервиса прогресса загрузки данных</param>
        public SplashScreenModel(string backgroundPath, ILoading loading)
        {
            this.backgroundPath = backgroundPath;
            this.loading = loading;
            // Reports are handled from construction on. Until the first one arrives, Progress is 0
            // and Message is null.
            this.loading.LoadingStatusChanged += SetProgressStatus;
            // These backing fields are assigned directly because nothing can be bound yet. The
            // setters used for the font values raise notifications that nothing can observe at
            // this point.
            horizontalAlignment = HorizontalAlignment.Stretch;
            foreground = Brushes.White;
            FontWeight = Avalonia.Media.FontWeight.Normal;
            FontSize = 14;
        }

        /// <summary>
        /// Тип string
        /// Получает и определяет путь к изображению фона
        /// </summary>
        public string BackgroundPath
        {
            get { return backgroundPath; }
            set { this.RaiseAndSetIfChanged(ref backgroundPath, value); }
        }

        /// <summary>
        /// Тип HorizontalAlignment
        /// Получает и задает выравнивание прогресса и информации по горизонтали
        /// </summary>
        public HorizontalAlignment HorizontalAlignment
        {
            get { return horizontalAlignment; }
            set { this.RaiseAndSetIfChanged(ref horizontalAlignment, value); }
        }

        /// <summary>
        /// Тип IBrush
        /// Получает и задает цвет текста
        /// </summary>
        public IBrush Foreground
        {
            get { return foreground; }
            set { this.RaiseAndSetIfChanged(ref foreground, value); }
        }

        /// <summary>
        /// Тип int
        /// Получает и задaет один процент от ширины полосы прогресса
        /// </summary>
        public int Progress
        {
            get { return progress; }
            // This setter neither clamps nor applies the forward-only rule. A value set here
            // becomes the floor that later reports are compared against.
            set { this.RaiseAndSetIfChanged(ref progress, value); }
        }

        /// <summary>
        /// Тип string
        /// Получает и задает информацию о прогрессе
        /// </summary>
        public string Message
        {
            get { return message; }
            set { this.RaiseAndSetIfChanged(ref message, value); }
        }

        /// <summary>
        /// Тип FontWeight
        /// Получает и определяет толщину шрифта информации
        /// </summary>
        public FontWeight FontWeight
        {
            get { return fontWeight; }
            set { this.RaiseAndSetIfChanged(ref fontWeight, value); }
        }

        /// <summary>
        /// Тип double
        /// Получает и определяет размер шрифта информации
        /// </summary>
        public double FontSize
        {
            get { return fontSize; }
            set { this.RaiseAndSetIfChanged(ref fontSize, value); }
        }

        /// <summary>
        /// Тип ILoading
        /// Возвращает интерфейс сервиса прогресса загрузки данных
        /// </summary>
        internal ILoading LoadingService { get { return this.loading; } }

        /// <summary>
        /// Устанавливает прогрессивность загрузки и выводимое сообщение на экран
        /// </summary>
        /// <param name="prog">Прогрессивность загрузки</param>
        /// <param name="msg">Выводимое сообщение</param>
        private void SetProgressStatus(int prog, string msg)
        {
            // Progress only moves forward: a report lower than the current value is dropped, so a
            // late or out-of-order report cannot pull the bar back. From 40, a report of 30 is
            // ignored and one of 55 sets 55. An equal value raises no change notification.
            if (prog >= Progress)
                Progress = prog;
            // A null or empty message keeps the previous text, so a report that carries only
            // progress does not blank the status line.
            if (!string.IsNullOrEmpty(msg))
                Message = msg;
        }
    }
}
