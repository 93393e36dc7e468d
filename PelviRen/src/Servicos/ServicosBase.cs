/*
 * Base for services, giving subclasses the telemetry passed in at construction.
 */
namespace PelviRen.Servicos
{
    public abstract class ServicosBase
    {
        protected ITelemetria Telemetria { get; }
        
        protected ServicosBase(ITelemetria telemetria)
        {
            Telemetria = telemetria;
        }                 
    }
}
