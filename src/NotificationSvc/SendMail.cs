using System;
using System.Net.Mail;

namespace SendMail
{
    class Program
    {
        //* Result codes *//
        const int RESULT_SUCCESS = 0;
        const int RESULT_EMAIL_SEND_FAILED = 1;
        const int RESULT_INVALID_ARGS = 2;

        //* Required arguments *//
            static string host;
            static string from; //email address to send from
            static string fromVerbose;
            static string replyTo;
            static string replyToVerbose;
            static string to; //email address to send to
            static string subject;
            static string body;

        static void Main(string[] args)
        {
            int result;
            if (getArgs(args))
                result = sendMail() ? RESULT_SUCCESS : RESULT_EMAIL_SEND_FAILED;
            else
            {
                displayUsage();
                result = RESULT_INVALID_ARGS;
            }
            // The exit code is the only result callers get.
            Environment.Exit(result);
        }

        /// <summary>
        /// Store args into variables
        /// </summary>
        static bool getArgs(string[] args)
        {
            // Arguments after the eighth are ignored; fewer than eight prints usage and exits with
            // 2. Empty strings are accepted here.
            if (args.Length < 8)
            {
                return false;
            }

            host = args[0];
            from = args[1];
            fromVerbose = args[2];
            replyTo = args[3];
            replyToVerbose = args[4];
            to = args[5];
            subject = args[6];
            body = args[7];

            return true;
        }

        /// <summary>
        /// Send the email message
        /// </summary>
        /// <returns>true = OK | false = NOK</returns>
        static bool sendMail()
        {
            try
            {
                SmtpClient smtp = new SmtpClient(host);
                //We dont use the from in basic init as we need to set display name
                MailMessage mail = new MailMessage("blah@iwillbereplaced.com", to, subject, body);
                // Replaces the placeholder, so it never reaches the message.
                mail.From = new MailAddress(from, fromVerbose);
                mail.ReplyTo = new MailAddress(replyTo, replyToVerbose);

                smtp.Send(mail);
                return true;
            }
            catch
            {
                // Any exception, including a malformed address, becomes exit code 1 with no detail
                // shown.
                return false;
            }
        }

        static void displayUsage()
        {
            Console.WriteLine("Required Arguments: host from fromVerbose replyTo replyToVerbose to subject body");
        }
    }
}
