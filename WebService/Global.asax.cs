/*
 * Registers WebApiConfig's routes once, when the application starts.
 */
using System.Web.Http;

namespace WebService
{
    public class WebApiApplication : System.Web.HttpApplication
    {
        protected void Application_Start()
        {
            GlobalConfiguration.Configure(WebApiConfig.Register);
        }
    }
}
