/*
 * Response with no fields of its own beyond BaseB3Response's.
 */
namespace PelviRen.Models.Servicos
{
    public class SchedulingDeleteResponse : BaseB3Response
    {
    }
}
