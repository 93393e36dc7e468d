/*
 * Adds nothing to BaseB3Response; it only gives that reply its own type.
 */
namespace PelviRen.Models.Servicos
{
    public class SimulationSendEmailResponse : BaseB3Response
    {
    }
}
