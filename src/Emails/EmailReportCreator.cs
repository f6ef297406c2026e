/*
 * Sends report emails to lists of IEmailUser recipients through the queueing base class. The
 * builders either wrap an IReportEmailMaker in a new Reportmessage or take a prepared Message.
 * They add every user as a destination, then either call the base Send and return its result with
 * error text in serr, or call SendEmailAsync with an optional completion delegate.
 */
using CR.Emails;
using System.Net.Mail;

using CR;
using System.Collections.Generic;
using CR.Emails.EmailCreator;

using CR.Logging;



using System.Windows.Forms;






namespace CodeEx.Emails
{
    public class EmailReportCreator : EmailsCreatorwitQueue
    {
        public EmailReportCreator(IEmailserverSettings value) : base(value)
        {

        }
        public object BuildReportSend<t>( IReportEmailMaker Reportmaker, List<t> userlist, ref string serr) where t : IEmailUser

        {

            Reportmessage msg = new Reportmessage(Reportmaker);
           
                foreach (IEmailUser u in userlist)
                {
                    msg.AddDestination(u);
                }

                // serr is passed by ref, so any error text that Send writes reaches the caller.
                return Send(msg, ref serr);
            
        }
        public void BuildReportSendAsync<t>(IReportEmailMaker Reportmaker, List<t> userlist, IMessagesentCompleteDelegate frmdel = null) where t : IEmailUser

        {

            Reportmessage msg = new Reportmessage(Reportmaker);
            foreach (IEmailUser u in userlist)
            {
                msg.AddDestination(u);
            }
            SendEmailAsync(msg, frmdel);
        }

        /// <summary>
        /// The users are added to the caller's message, so sending the same message again adds to
        /// the recipients already on it.
        /// </summary>
        public void BuildReportSendmsgAsync<t>(CR.Emails.EmailCreator.Message msg, List<t> userlist, IMessagesentCompleteDelegate frmdel = null) where t : IEmailUser
        {
            foreach (IEmailUser u in userlist)
            {
                msg.AddDestination(u);
            }
            SendEmailAsync(msg, frmdel);
        }

        public void SendmsgAsync<t>(CR.Emails.EmailCreator.Message msg, IMessagesentCompleteDelegate frmdel = null) where t : IEmailUser
        {
            SendEmailAsync(msg, frmdel);
        }

    }
}
