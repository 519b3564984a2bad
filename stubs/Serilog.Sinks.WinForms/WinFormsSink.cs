// Stand-in for the Serilog.Sinks.WinForms package (not served by any registry here): the
// WriteToSimpleAndRichTextBox extension that the program calls, and the one log control that
// its main window shows. Each event is formatted and appended to every open log control on its
// UI thread.
using System;
using System.IO;
using System.Windows.Forms;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting;
using Serilog.Sinks.WinForms.Base;

namespace Serilog.Sinks.WinForms.Base
{
    public class TextBoxSink : ILogEventSink
    {
        /// <summary>
        /// Raised with each formatted event; the log controls listen to it.
        /// </summary>
        public static event Action<string> LogWritten;

        private readonly ITextFormatter formatter;

        public TextBoxSink(ITextFormatter formatter)
        {
            this.formatter = formatter;
        }

        public void Emit(LogEvent logEvent)
        {
            StringWriter writer = new StringWriter();
            formatter.Format(logEvent, writer);
            LogWritten?.Invoke(writer.ToString());
        }
    }
}

namespace Serilog.Sinks.WinForms
{
    public static class WinFormsSinkExtensions
    {
        public static LoggerConfiguration WriteToSimpleAndRichTextBox(this LoggerConfiguration configuration, ITextFormatter formatter)
        {
            return configuration.WriteTo.Sink(new TextBoxSink(formatter));
        }
    }

    /// <summary>
    /// A read-only text box that shows every event written to the sink after it was created.
    /// </summary>
    public class RichTextBoxLogControl : RichTextBox
    {
        public RichTextBoxLogControl()
        {
            ReadOnly = true;
            TextBoxSink.LogWritten += OnLogWritten;
        }

        private void OnLogWritten(string text)
        {
            if (IsDisposed) return;
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(OnLogWritten), text);
                return;
            }
            AppendText(text);
            ScrollToCaret();
        }

        protected override void Dispose(bool disposing)
        {
            TextBoxSink.LogWritten -= OnLogWritten;
            base.Dispose(disposing);
        }
    }
}
