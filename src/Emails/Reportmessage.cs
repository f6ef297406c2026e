namespace CodeEx.Emails
{
    /// <summary>
    /// Gives the report email's subject and body.
    /// </summary>
    public interface IReportEmailMaker
    {
        string Subject { get; }
        string Body { get; }
    }

    public class Reportmessage : CR.Emails.EmailCreator.Message
    {
        public Reportmessage(IReportEmailMaker Reportmaker)
        {
            Subject = Reportmaker.Subject;
            Body = Reportmaker.Body;
        }
    }
}
