using EVEStandard;

namespace Quesadilla.Classes.ESIData
{
    /// <summary>
    /// Holds the ESI client and the log that ESI work goes through.
    /// </summary>
    public class ESIWorker
    {
        private readonly EVEStandardAPI _esiClient;
        private readonly Serilog.ILogger _log;

        public ESIWorker(EVEStandardAPI esiClient, Serilog.ILogger log)
        {
            _esiClient = esiClient;
            _log = log;
        }
    }
}
