/*
 * Holds the e-mail and password used to log in, with no XML attributes of its own.
 */
namespace Telbebex.IntegrationService.Models.Sendera
{
    public class LoginModel
    {
        public string E_Mail { get; set; }

        public string Password { get; set; }
    }
}
