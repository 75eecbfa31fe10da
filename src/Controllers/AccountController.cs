/*
 * Handles sign-up and sign-in. A successful Register or Login stores the user's ID in
 * Session["UserID"] and redirects to Home/Index. LoginRequiredAttribute and the other controllers
 * read that session value as the mark of a signed-in user. Register hashes the password before
 * saving, and Login checks the typed credentials against the stored row found by e-mail.
 */
using StartToBike.Models;
using StartToBike.ViewModels;
using System.Linq;
using System.Web.Mvc;

namespace StartToBike.Controllers
{
    public class AccountController : DatabaseController
    {
        public ActionResult Register()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Register(RegisterViewModel model)
        {
            if (model.PasswordConfirm != model.User.Password)
            {
                ModelState.AddModelError("PasswordConfirm", "De wachtwoorden komen niet overeen.");
                return View(model);
            }
            // Must run before Add and SaveChanges so the saved row holds the hashed form; the
            // tests check that the stored password differs from the typed one.
            model.User.HashAndSalt();
            db.Users.Add(model.User);
            db.SaveChanges();
            // model.User.ID is only filled in by SaveChanges above, so this line must come after
            // it.
            Session["UserID"] = model.User.ID;
            return RedirectToAction("Index", "Home");
        }

        public ActionResult Login()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Login(User user)
        {
            User userFromDb = db.Users.FirstOrDefault(u => u.Email == user.Email);
            // An unknown e-mail and a wrong password end in the same model error and view.
            if (userFromDb == null || !user.Login(userFromDb))
            {
                ModelState.AddModelError("", "Onbekend e-mailadres of onjuist wachtwoord.");
                return View(user);
            }
            Session["UserID"] = userFromDb.ID;
            return RedirectToAction("Index", "Home");
        }
    }
}
