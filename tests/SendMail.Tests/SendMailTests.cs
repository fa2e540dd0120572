/*
 * Runs the built SendMail program as a child dotnet process with eight positional arguments (host,
 * from, from display name, reply-to, its display name, to, subject, body). Each test then checks
 * the exit code and standard output, and in one case what a local test SMTP server received. Exit
 * code 0 means the mail was sent, 1 means sending failed, and 2 means too few arguments.
 */
using System.Diagnostics;
using System.IO;
using netDumbster.smtp;
using Xunit;

namespace SendMail.Tests
{
    public class SendMailTests
    {
        /// <summary>
        /// Starts SendMail.dll from the test output directory and reads all of standard output
        /// before WaitForExit, so a full pipe can't block the child.
        /// </summary>
        static (int code, string output) Run(params string[] args)
        {
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true };
            start.ArgumentList.Add(Path.Combine(System.AppContext.BaseDirectory, "SendMail.dll"));
            foreach (var arg in args)
                start.ArgumentList.Add(arg);
            using var process = Process.Start(start);
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, output);
        }

        [Fact]
        public void SendsMailWithDisplayNames()
        {
            // Listens on port 25 before Run, because the program gets only a host.
            using var server = SimpleSmtpServer.Start(25);
            var (code, _) = Run("127.0.0.1", "alerts@example.com", "Alert Service", "help@example.com", "Help Desk",
                "ann@example.com,bob@example.com", "Disk full", "Server one is out of space.");

            Assert.Equal(0, code);
            var mail = Assert.Single(server.ReceivedEmail);
            Assert.Equal("\"Alert Service\" <alerts@example.com>", mail.Headers["From"]);
            Assert.Equal("\"Help Desk\" <help@example.com>", mail.Headers["Reply-To"]);
            // The comma-separated "to" argument must arrive as two recipients, in order.
            Assert.Equal(new[] { "ann@example.com", "bob@example.com" }, System.Array.ConvertAll(mail.ToAddresses, a => a.Address));
            Assert.Equal("Disk full", mail.Subject);
            Assert.Contains("Server one is out of space.", mail.MessageParts[0].BodyData);
        }

        [Fact]
        public void FailedSendExitsOne()
        {
            // No server is started here, so the send fails; a malformed from address also yields
            // 1.
            var (code, _) = Run("127.0.0.1", "a@example.com", "A", "b@example.com", "B", "c@example.com", "s", "b");

            Assert.Equal(1, code);
            Assert.Equal(1, Run("127.0.0.1", "not-an-address", "A", "b@example.com", "B", "c@example.com", "s", "b").code);
        }

        [Fact]
        public void TooFewArgumentsPrintsUsage()
        {
            // Passes three of the eight required arguments.
            var (code, output) = Run("127.0.0.1", "a@example.com", "A");

            Assert.Equal(2, code);
            Assert.Contains("Required Arguments: host from fromVerbose replyTo replyToVerbose to subject body", output);
        }
    }
}
