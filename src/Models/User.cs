/*
 * User entity with email, password and the rides, routes and tours linked to it. HashAndSalt
 * replaces the plain Password with the Base64 form of a 16-byte random salt followed by a 20-byte
 * PBKDF2 hash. Login is called on a user holding the typed plain password. It reads the salt back
 * from the stored user's value, rebuilds the hash and compares the two.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Security.Cryptography;
using System.Web;

namespace StartToBike.Models
{
    public class User
    {
        public int ID { get; set; }

        [Display(Name = "E-mailadres")]
        public string Email { get; set; }

        [Display(Name = "Wachtwoord")]
        public string Password { get; set; }

        public virtual ICollection<Ride> Rides { get; set; }
        public virtual ICollection<Route> OwnerOfRoutes { get; set; }

        /// <summary>
        /// Tour refers to User twice, through Owner and through Participants, so these attributes
        /// tell Entity Framework which collection pairs with which; the Participants pair forms a
        /// many-to-many link.
        /// </summary>
        [InverseProperty("Owner")]
        public virtual ICollection<Tour> OwnerOfTours { get; set; }

        [InverseProperty("Participants")]
        public virtual ICollection<Tour> ParticipatesInTours { get; set; }

        public bool HashAndSalt()
        {
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            byte[] salt;
            rng.GetBytes(salt = new byte[16]);
            var pbkdf2 = new Rfc2898DeriveBytes(Password, salt, 10000);
            byte[] hash = pbkdf2.GetBytes(20);

            // Layout is bytes 0 to 15 for the salt and 16 to 35 for the hash; Login relies on
            // these exact offsets and sizes and on the 10000 iterations.
            byte[] hashBytes = new byte[36];
            Array.Copy(salt, 0, hashBytes, 0, 16);
            Array.Copy(hash, 0, hashBytes, 16, 20);

            Password = Convert.ToBase64String(hashBytes);
            return true;
        }

        public bool Login(User userFromDb)
        {
            // Throws FormatException if the stored value is not valid Base64, for example a
            // password that was never hashed.
            byte[] hashBytes = Convert.FromBase64String(userFromDb.Password);
            byte[] salt = new byte[16];
            Array.Copy(hashBytes, 0, salt, 0, 16);
            var pbkdf2 = new Rfc2898DeriveBytes(Password, salt, 10000);
            byte[] hash = pbkdf2.GetBytes(20);
            bool passwordIsCorrect = true;
            // All 20 bytes are compared even after a mismatch is found.
            for (int i = 0; i < 20; i++)
            {

                if (hashBytes[i + 16] != hash[i]) passwordIsCorrect = false;
            }
            return passwordIsCorrect;

        }
    }
}
