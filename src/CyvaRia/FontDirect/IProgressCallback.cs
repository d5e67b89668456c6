using System;

namespace CyvaRia.FontDirect
{
    /// <summary>
    /// Progress of work done on another thread.
    /// </summary>
    public interface IProgressCallback
    {
        void SetText(string text);

        void Begin(int minimum, int maximum);

        void StepTo(int value);

        /// <summary>
        /// The work is done.
        /// </summary>
        void End();
    }
}
