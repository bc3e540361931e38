/*
 * One user name paired with the error text from a failed creation.
 */
namespace Models
{
    public class CreationError
    {
        public string UserName { get; set; }

        public string Error { get; set; }
    }
}
