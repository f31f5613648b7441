using System;
using System.Net.Mail;
using System.Reflection;
using System.Text;

namespace DaldeLor.Helper
{
    public static class ExceptionHandlerUtility
    {
        /// <summary>
        /// The error report: program and version, the method, the time since start, the OS, then
        /// each exception of the chain, outermost first, with its stack trace.
        /// </summary>
        public static string GetExceptionInfo(Exception ex, string methodName, DateTime startupTime, Assembly assembly)
        {
            var report = new StringBuilder();
            AssemblyName name = assembly.GetName();
            report.AppendLine("Program: " + name.Name + " " + name.Version);
            report.AppendLine("Method: " + methodName);
            report.AppendLine("Time since start: " + (DateTime.Now - startupTime));
            report.AppendLine("OS: " + Utility.GetOSDescription());
            for (Exception current = ex; current != null; current = current.InnerException)
            {
                report.AppendLine();
                report.AppendLine(current.GetType().FullName + ": " + current.Message);
                report.AppendLine(current.StackTrace);
            }
            return report.ToString();
        }
    }

    /// <summary>
    /// Sends through the SMTP server and sender that app.config names (system.net/mailSettings).
    /// </summary>
    public sealed class SendMail
    {
        public void SendMailMessage(string to, string message)
        {
            try
            {
                using (var client = new SmtpClient())
                using (var mail = new MailMessage())
                {
                    mail.To.Add(to);
                    mail.Subject = "DaldeLor error report";
                    mail.Body = message;
                    client.Send(mail);
                }
            }
            catch (Exception ex)
            {
                Utility.LogException("SendMail: SendMailMessage", ex, true);
            }
        }
    }
}
