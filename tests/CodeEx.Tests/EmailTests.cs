/*
 * Sends report mails through EmailReportCreator to an in-process SMTP server on a loopback port
 * and inspects what it recorded. SmtpSink serves one connection at a time, answers each command,
 * and queues the text of each session once QUIT arrives; tests take from that queue with a
 * timeout. Cases cover a direct send, a send to a port with no listener, and the two background
 * sends that report back through a completion delegate.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CodeEx.Emails;
using CR.Emails;
using CR.Emails.EmailCreator;
using Xunit;

namespace CodeEx.Tests
{
    /// <summary>
    /// Loopback SMTP sink: answers each command and keeps the whole conversation of each mail.
    /// </summary>
    class SmtpSink
    {
        /// <summary>
        /// Port 0 lets the system choose a free port; Port reads the chosen one back after Start.
        /// </summary>
        readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly BlockingCollection<string> Received = new BlockingCollection<string>();

        public SmtpSink()
        {
            _listener.Start();
            // A background thread, so the endless accept loop does not keep the test process
            // alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        void Serve()
        {
            while (true)
            {
                // Each client is served to the end before the next is accepted, so mails reach
                // Received in the order they were sent.
                using (TcpClient client = _listener.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(client.GetStream()))
                using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    StringBuilder mail = new StringBuilder();
                    // The client waits for this 220 greeting before sending its first command.
                    writer.WriteLine("220 sink");
                    // QUIT or a closed connection ends the session; every other command, such as
                    // EHLO, MAIL FROM and RCPT TO, is recorded and answered 250.
                    for (string line = reader.ReadLine(); line != null && !line.StartsWith("QUIT"); line = reader.ReadLine())
                    {
                        mail.AppendLine(line);
                        if (line.StartsWith("DATA"))
                        {
                            writer.WriteLine("354 go on");
                            // Message lines are recorded up to the lone dot, so headers such as
                            // Subject land in the text; the 250 below then accepts the message.
                            for (line = reader.ReadLine(); line != "."; line = reader.ReadLine())
                            {
                                mail.AppendLine(line);
                            }
                        }
                        writer.WriteLine("250 ok");
                    }
                    writer.WriteLine("221 bye");
                    // The session text is queued only after 221 is written, so a taken mail is
                    // complete.
                    Received.Add(mail.ToString());
                }
            }
        }
    }

    public class EmailTests
    {
        class Settings : IEmailserverSettings
        {
            public string SmtpHost { get { return "127.0.0.1"; } }
            public int SmtpPort { get; set; }
            public string FromAddress { get { return "reports@example.com"; } }
        }

        class User : IEmailUser
        {
            public string EmailAddress { get; set; }
        }

        class Report : IReportEmailMaker
        {
            public string Subject { get { return "Weekly report"; } }
            public string Body { get { return "All uploads done."; } }
        }

        class Done : IMessagesentCompleteDelegate
        {
            public readonly BlockingCollection<string> Errors = new BlockingCollection<string>();
            /// <summary>
            /// Records subject plus error text, so a result equal to the bare subject means the
            /// error was empty.
            /// </summary>
            public void MessageSentComplete(Message msg, string serr) { Errors.Add(msg.Subject + serr); }
        }

        /// <summary>
        /// Two recipients, so each check proves that every destination got its own RCPT TO.
        /// </summary>
        static readonly List<User> Users = new List<User> { new User { EmailAddress = "ann@example.com" }, new User { EmailAddress = "bob@example.com" } };

        static void AssertReportMail(SmtpSink sink, string subject = "Weekly report")
        {
            string mail;
            // Waits up to 30 seconds, so a mail that never arrives fails the test rather than
            // hanging it.
            Assert.True(sink.Received.TryTake(out mail, 30000));
            Assert.Contains("RCPT TO:<ann@example.com>", mail);
            Assert.Contains("RCPT TO:<bob@example.com>", mail);
            Assert.Contains("Subject: " + subject, mail);
        }

        [Fact]
        public void ReportIsSentToEveryUser()
        {
            SmtpSink sink = new SmtpSink();
            string serr = "";
            // A direct send returns an object; Assert.Equal(true, sent) compares it with boxed
            // true.
            object sent = new EmailReportCreator(new Settings { SmtpPort = sink.Port }).BuildReportSend(new Report(), Users, ref serr);
            Assert.Equal(true, sent);
            Assert.Equal("", serr);
            AssertReportMail(sink);
        }

        [Fact]
        public void FailedSendGivesFalseAndTheError()
        {
            // Starting and then stopping a listener gives a port that nothing is listening on, so
            // the connection is refused and the send fails.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            string serr = "";
            object sent = new EmailReportCreator(new Settings { SmtpPort = port }).BuildReportSend(new Report(), Users, ref serr);
            Assert.Equal(false, sent);
            // Only a non-empty error is required, since the exception text depends on the
            // platform.
            Assert.NotEqual("", serr);
        }

        [Fact]
        public void BackgroundSendsTellTheCaller()
        {
            SmtpSink sink = new SmtpSink();
            EmailReportCreator creator = new EmailReportCreator(new Settings { SmtpPort = sink.Port });
            Done done = new Done();
            string result;

            creator.BuildReportSendAsync(new Report(), Users, done);
            // The completion delegate runs on the creator's background thread, hence the timed
            // take.
            Assert.True(done.Errors.TryTake(out result, 30000));
            Assert.Equal("Weekly report", result);
            AssertReportMail(sink);

            Message msg = new Message { Subject = "Given", Body = "text" };
            // This send takes a ready Message, so the subject comes from it and not from a report
            // maker.
            creator.BuildReportSendmsgAsync(msg, Users, done);
            Assert.True(done.Errors.TryTake(out result, 30000));
            Assert.Equal("Given", result);
            AssertReportMail(sink, "Given");
        }
    }
}
