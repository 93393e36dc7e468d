/*
 * Declares two synchronous calls that return ApplicationStaticInfoListResponse: one takes a code,
 * the other takes no arguments.
 */
namespace PelviRen.Integration
{
    using Models;

    public interface IApplicationStaticInfoIntegration
    {
        ApplicationStaticInfoListResponse Get(string code);

        ApplicationStaticInfoListResponse List();
    }
}
