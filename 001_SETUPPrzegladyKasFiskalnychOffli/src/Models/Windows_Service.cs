/*
 * Manages one Windows service whose name is passed to set_name, which must run first because it
 * creates the shared ServiceController and sets m_is_installed. Start and stop act only on an
 * installed service and block until the new state is reached. Install and uninstall launch sc.exe
 * with elevation and return without waiting for it to finish.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;

namespace SETUP.PrzegladyKasFiskalnych_Offline.Models
{
    public static class Windows_Service
    {
        private static string m_service_name = string.Empty;
        private static bool m_is_installed = false;

        static ServiceController m_ServiceController;

        public static void set_name(string service_name)
        {
            m_service_name = service_name;

            m_ServiceController = new ServiceController(m_service_name);

            // Services are matched by name ignoring case. m_is_installed is only ever set to true
            // here, so after install or uninstall it keeps its old value until set_name runs
            // again.
            if (ServiceController.GetServices().Any(s => s.ServiceName.Equals(m_service_name, StringComparison.OrdinalIgnoreCase)))
            {
                m_is_installed = true;
            }
        }

        public static bool is_installed()
        {
            return m_is_installed;
        }

        public static void stop_if_is_Running()
        {
            if (is_installed())
            {
                // Only a Running service is stopped; a service that is starting, pausing or
                // already stopped is left as it is.
                if (m_ServiceController.Status.Equals(ServiceControllerStatus.Running))
                {
                    m_ServiceController.Stop();
                    // WaitForStatus is called without a timeout, so this blocks until the service
                    // reports Stopped.
                    m_ServiceController.WaitForStatus(ServiceControllerStatus.Stopped);
                }
            }
        }

        public static void start_if_is_Stopped()
        {
            if (is_installed())
            {
                if (m_ServiceController.Status.Equals(ServiceControllerStatus.Stopped))
                {
                    m_ServiceController.Start();
                    m_ServiceController.WaitForStatus(ServiceControllerStatus.Running);
                }
            }
        }

        public static void install()
        {
            // Skipped when set_name was never called, because the name is then empty.
            if ((!is_installed()) && (!String.IsNullOrEmpty(m_service_name)))
            {
                // The service executable is expected next to this program as "<service
                // name>_WindowsService.exe". sc.exe needs the space after "binPath=" and "start=".
                string command = $"create \"{m_service_name}\" binPath= \"{AppDomain.CurrentDomain.BaseDirectory + m_service_name + "_WindowsService.exe"}\" start= auto ";

                Process.Start(new ProcessStartInfo
                {
                    CreateNoWindow = true,
                    Verb = "runas",
                    Arguments = command,
                    FileName = "sc.exe"
                });
            }
        }

        public static void uninstall()
        {
            if ((is_installed()) && (!String.IsNullOrEmpty(m_service_name)))
            {
                string command = $"delete \"{m_service_name}\" binPath=\"{AppDomain.CurrentDomain.BaseDirectory + m_service_name + "_WindowsService.exe"}\"";

                Process.Start(new ProcessStartInfo
                {
                    CreateNoWindow = true,
                    Verb = "runas",
                    Arguments = command,
                    FileName = "sc.exe"
                });
            }
        }
    }
}
