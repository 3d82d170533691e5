namespace IxroVio
{
    /// <summary>
    /// What a long job reports to the window that shows its progress. The job runs on a worker
    /// thread, so every member must be safe to call from there.
    /// </summary>
    public interface IProgressCallback
    {
        void Begin(int minimum, int maximum);
        void SetText(string text);
        void StepTo(int val);
        void End();
        bool IsAborting { get; }
    }
}
