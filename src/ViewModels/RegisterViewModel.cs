/*
 * Registration form model that pairs a new User with a second entry of the password.
 */
using StartToBike.Models;
using System.ComponentModel.DataAnnotations;


namespace StartToBike.ViewModels
{
    public class RegisterViewModel
    {
        public User User { get; set; }
        [Display(Name = "Bevestig wachtwoord")]
        public string PasswordConfirm { get; set; }
    }
}
