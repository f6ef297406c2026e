// Stand-in for the maker's CR library (CR.Emails), which no registry serves: only the members CodeEx calls.
// Mail goes out for real through System.Net.Mail to the settings' SMTP host and port.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Mail;
using System.Threading;

namespace CR.Emails
{
    public interface IEmailserverSettings
    {
        string SmtpHost { get; }
        int SmtpPort { get; }
        string FromAddress { get; }
    }

    public interface IEmailUser
    {
        string EmailAddress { get; }
    }

    public interface IMessagesentCompleteDelegate
    {
        /// <summary>
        /// Told once an asynchronous send ends; serr is empty when the message was sent.
        /// </summary>
        void MessageSentComplete(EmailCreator.Message msg, string serr);
    }
}

namespace CR.Emails.EmailCreator
{
    public class Message
    {
        internal readonly List<IEmailUser> Destinations = new List<IEmailUser>();
        public string Subject { get; set; }
        public string Body { get; set; }

        public void AddDestination(IEmailUser user)
        {
            Destinations.Add(user);
        }
    }

    public class EmailsCreatorwitQueue
    {
        private readonly IEmailserverSettings _Settings;
        private readonly BlockingCollection<KeyValuePair<Message, IMessagesentCompleteDelegate>> _Queue = new BlockingCollection<KeyValuePair<Message, IMessagesentCompleteDelegate>>();
        private Thread _Sender;

        public EmailsCreatorwitQueue(IEmailserverSettings settings)
        {
            _Settings = settings;
        }

        /// <summary>
        /// Sends to every destination; returns true, or false with serr holding the failure's message.
        /// </summary>
        public object Send(Message msg, ref string serr)
        {
            try
            {
                using (SmtpClient client = new SmtpClient(_Settings.SmtpHost, _Settings.SmtpPort))
                using (MailMessage mm = new MailMessage())
                {
                    mm.From = new MailAddress(_Settings.FromAddress);
                    foreach (IEmailUser u in msg.Destinations)
                    {
                        mm.To.Add(u.EmailAddress);
                    }
                    mm.Subject = msg.Subject;
                    mm.Body = msg.Body;
                    client.Send(mm);
                }
                return true;
            }
            catch (Exception ex)
            {
                serr = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Queues the message for the background thread, which sends in order and then tells frmdel.
        /// The thread starts with the first queued message, so a creator that only sends at once has none.
        /// </summary>
        public void SendEmailAsync(Message msg, IMessagesentCompleteDelegate frmdel)
        {
            lock (_Queue)
            {
                if (_Sender == null)
                {
                    _Sender = new Thread(SendQueued) { IsBackground = true };
                    _Sender.Start();
                }
            }
            _Queue.Add(new KeyValuePair<Message, IMessagesentCompleteDelegate>(msg, frmdel));
        }

        private void SendQueued()
        {
            foreach (KeyValuePair<Message, IMessagesentCompleteDelegate> item in _Queue.GetConsumingEnumerable())
            {
                string serr = "";
                Send(item.Key, ref serr);
                item.Value?.MessageSentComplete(item.Key, serr);
            }
        }
    }
}
