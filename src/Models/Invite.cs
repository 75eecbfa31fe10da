/*
 * Invite entity for one tour; its Link holds a random code of ten lowercase letters.
 */
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;
using System.Web;

namespace StartToBike.Models
{
    public class Invite
    {
        public int ID { get; set; }

        [Display(Name = "Code")]
        public string Link { get; set; }

        public int TourID { get; set; }
        public virtual Tour Tour { get; set; }


        public string GenerateLink()
        {
            string link = "";
            using (RandomNumberGenerator r = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[1];
                for (int i = 0; i < 10; i++)
                {
                    // Bytes 234 to 255 are drawn again because 234 is 9 times 26, so the kept
                    // values 0 to 233 give each letter exactly nine byte values and every letter
                    // is equally likely.
                    do
                    {
                        r.GetBytes(buffer);
                    } while (buffer[0] >= 234);
                    link += (char)(97 + buffer[0] % 26);
                }
            }
            return link;
        }
    }
}
