using System.ComponentModel;

namespace AlvoDor
{
    /// <summary>
    /// A BackgroundWorker whose work polls these flags: Pause, Resume and Kill raise them, and the
    /// work acknowledges a pause or resume once it has acted on it.
    /// </summary>
    public class PauseableWorker : BackgroundWorker
    {
        public bool PausePending { get; private set; }
        public bool ResumePending { get; private set; }
        public bool KillPending { get; private set; }
        public bool Paused { get; set; }

        public PauseableWorker()
        {
            WorkerSupportsCancellation = true;
        }

        public void Pause()
        {
            PausePending = true;
        }

        public void Resume()
        {
            ResumePending = true;
        }

        public void Kill()
        {
            KillPending = true;
        }

        public void PauseAcknowledge()
        {
            PausePending = false;
            Paused = true;
        }

        public void ResumeAcknowledge()
        {
            ResumePending = false;
            Paused = false;
        }
    }
}
