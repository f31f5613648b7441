/*
 * Checks the error-report path in three ways. ExceptionHandlerUtility turns a caught exception
 * chain into a text report, SendMail delivers a report to an SMTP server, and SmtpAttachment keeps
 * per-location counters while rejecting a location value it does not accept. The mail test runs
 * its own tiny server and relies on the test configuration naming loopback port 25250. The
 * attachment test depends on static counters shared by the whole test run.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using DaldeLor.Helper;
using DaldeLor.WPF;
using Xunit;

namespace DaldeLor.Tests
{
    public class ErrorReportTests
    {
        [Fact]
        public void TheReportHoldsTheProgramMethodAndEachExceptionOfTheChain()
        {
            // The nested throws produce a two-level chain with real stack traces: the outer
            // exception holds the inner one as its InnerException.
            Exception caught = null;
            try
            {
                try
                {
                    throw new InvalidOperationException("inner failure");
                }
                catch (Exception first)
                {
                    throw new ApplicationException("outer failure", first);
                }
            }
            catch (Exception ex)
            {
                caught = ex;
            }
            Assembly assembly = typeof(Program).Assembly;
            // The start time is set five minutes back, so the report's elapsed-time text is
            // expected to contain 00:05: (see the assert below).
            string report = ExceptionHandlerUtility.GetExceptionInfo(caught, "Options: SaveSettings", DateTime.Now.AddMinutes(-5), assembly);

            Assert.Contains("DaldeLor.WPF " + assembly.GetName().Version, report);
            Assert.Contains("Options: SaveSettings", report);
            Assert.Contains("00:05:", report);
            int outer = report.IndexOf("System.ApplicationException: outer failure");
            int inner = report.IndexOf("System.InvalidOperationException: inner failure");
            // The outer exception must appear first and the inner after it, so the report lists
            // the chain from the thrown exception down to its cause.
            Assert.True(outer >= 0 && inner > outer);
            // The test's own method name is expected because the caught exception's stack trace
            // passes through this method.
            Assert.Contains(nameof(TheReportHoldsTheProgramMethodAndEachExceptionOfTheChain), report);
        }

        [Fact]
        public async Task SendMailDeliversTheReportToTheConfiguredServer()
        {
            // A minimal SMTP server on this machine at the port the tests' app.config names.
            var listener = new TcpListener(IPAddress.Loopback, 25250);
            listener.Start();
            // The server runs on a background task so that the send on this thread can talk to it.
            // It records every line the client sends and gives fixed replies: 220 on connect, 354
            // after DATA, 250 when a lone "." ends the body, 221 on QUIT, and 250 to anything
            // else.
            Task<string> received = Task.Run(() =>
            {
                var dialogue = new StringBuilder();
                using (TcpClient client = listener.AcceptTcpClient())
                using (var reader = new StreamReader(client.GetStream()))
                using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    writer.WriteLine("220 localhost");
                    bool data = false;
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        dialogue.AppendLine(line);
                        if (data)
                        {
                            // Body lines get no reply; only the terminating dot returns the server
                            // to command mode.
                            if (line == ".")
                            {
                                data = false;
                                writer.WriteLine("250 queued");
                            }
                        }
                        else if (line.StartsWith("DATA"))
                        {
                            data = true;
                            writer.WriteLine("354 go on");
                        }
                        else if (line.StartsWith("QUIT"))
                        {
                            writer.WriteLine("221 bye");
                            break;
                        }
                        else
                        {
                            writer.WriteLine("250 ok");
                        }
                    }
                }
                return dialogue.ToString();
            });
            try
            {
                new SendMail().SendMailMessage("someone@mail.example", "Email: \nthe report text");
                // WhenAny against a 30-second delay bounds the wait, so a server task that never
                // finishes fails this assert instead of hanging the run.
                Assert.Same(received, await Task.WhenAny(received, Task.Delay(30000)));
                string dialogue = await received;
                Assert.Contains("RCPT TO:<someone@mail.example>", dialogue);
                Assert.Contains("the report text", dialogue);
            }
            finally
            {
                // Stopping the listener in finally frees the port even when the send or an
                // assertion fails.
                listener.Stop();
            }
        }

        [Fact]
        public void AnAttachmentCountsAValidLocationAndRefusesAnother()
        {
            // The counters are static and shared across the run, so only the change from these
            // starting values is checked.
            int attachments = SmtpAttachment.AttachmentCount;
            int inline = SmtpAttachment.InlineCount;
            var attachment = new SmtpAttachment("report.txt", "text/plain", AttachmentLocation.Attachment);
            attachment.Location = AttachmentLocation.Inline;
            // Moving the attachment to Inline adds one to InlineCount, while the count from
            // construction as Attachment stays in place.
            Assert.Equal(attachments + 1, SmtpAttachment.AttachmentCount);
            Assert.Equal(inline + 1, SmtpAttachment.InlineCount);

            // An out-of-range value cast to AttachmentLocation must throw and leave the earlier
            // Inline location unchanged.
            Assert.ThrowsAny<Exception>(() => attachment.Location = (AttachmentLocation)7);
            Assert.Equal(AttachmentLocation.Inline, attachment.Location);
        }
    }
}
