/*
 * Builds and sends a campaign mail from an HTML template on disk. The template is read whole, its
 * placeholders are filled with configuration, user and campaign values, and its title becomes the
 * subject. The message is then handed to an SmtpClient whose delivery method and pickup directory
 * come from the smtp mailSettings configuration section.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Configuration;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Web.Http;
using DataLayer;

namespace WebService.Controllers
{
    public class UsersController : ApiController
    {
        /// <summary>
        /// Sends the mail of the given type from its template EmailTemplates/{languageCode}/{mailType}.html.
        /// The otherMails* arguments belong to other mail types of the webshop and are not used by the campaign mails.
        /// </summary>
        [NonAction]
        public void SendUserMail(string otherMailsText1, string otherMailsText2, string email, string otherMailsText3, string languageCode, int userId,
            string otherMailsText4, string otherMailsText5, bool otherMailsFlag1, bool otherMailsFlag2, string mailType, bool otherMailsFlag3,
            string otherMailsText6, int campaignId, int rewardPoints)
        {
            // A missing language folder or template file makes ReadAllText throw, so no mail is
            // sent.
            string body = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EmailTemplates", languageCode, mailType + ".html"));
            // Blocks on the campaign lookup and takes its first result; when no campaign is found,
            // {CampaignName} gets the bare campaign id instead.
            var campaign = new CampaignBO().GetCampaign(campaignId).Result.FirstOrDefault();
            // Only these four placeholders are replaced, each at every occurrence; any other
            // placeholder stays in the mail as written.
            body = body.Replace("{EmailTemplateImagesUrl}", ConfigurationManager.AppSettings["EmailTemplateImagesUrl"])
                .Replace("{UserId}", userId.ToString())
                .Replace("{CampaignName}", campaign != null ? campaign.CampaignName : campaignId.ToString())
                .Replace("{RewardPoints}", rewardPoints.ToString());
            using (MailMessage message = new MailMessage())
            {
                // MailMessage.To.Add throws a FormatException for a malformed address.
                message.To.Add(email);
                // The subject is the text between <title> and </title> on one line; a template
                // without a title leaves the subject empty.
                message.Subject = Regex.Match(body, "<title>(.*)</title>").Groups[1].Value;
                message.Body = body;
                message.IsBodyHtml = true;
                // With a pickup-directory delivery method, each mail is written as a file to that
                // folder instead of going to a server.
                var settings = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                new SmtpClient { DeliveryMethod = settings.DeliveryMethod, PickupDirectoryLocation = settings.SpecifiedPickupDirectory.PickupDirectoryLocation }.Send(message);
            }
        }
    }
}
