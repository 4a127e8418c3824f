/*
 * Entry point: hands one Service1 instance to the Windows service control manager, which then
 * calls its start and stop.
 */
using System.ServiceProcess;

namespace SETUP.PrzegladyKasFiskalnych_Offline_WindowsService
{
    static class Program
    {
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new Service1()
            };

            ServiceBase.Run(ServicesToRun);
        }
    }
}
