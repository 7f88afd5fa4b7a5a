/*
 * Holds an alert's code, title and body as settable strings.
 */
namespace MiteNia.Common.Util
{
    public class AlertMessage
    {
        public string Code { get; set; }

        public string Title { get; set; }

        public string Body { get; set; }
    }
}
