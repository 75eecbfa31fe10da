/*
 * Lists and records rides for the signed-in user only. The class-level LoginRequired ensures
 * Session["UserID"] is set before any action casts it to int. Create offers every route in a
 * dropdown, and the ride's owner is taken from the session rather than from the form.
 */
using StartToBike.Models;
using System.Linq;
using System.Web.Mvc;

namespace StartToBike.Controllers
{
    [LoginRequired]
    public class RidesController : DatabaseController
    {
        public ActionResult Index()
        {
            int userID = (int)Session["UserID"];
            // The ID is copied into a local so the LINQ to Entities query gets a plain int
            // parameter instead of a session lookup it cannot translate.
            return View(db.Rides.Where(r => r.UserID == userID).ToList());
        }

        public ActionResult Create()
        {
            ViewBag.RouteID = new SelectList(db.Routes.ToList(), "ID", "Name");
            return View();
        }

        [HttpPost]
        public ActionResult Create(Ride ride)
        {
            if (!ModelState.IsValid)
            {
                // ViewBag does not carry over between requests, so the failed post must rebuild
                // the dropdown before showing the form again.
                ViewBag.RouteID = new SelectList(db.Routes.ToList(), "ID", "Name");
                return View(ride);
            }
            ride.UserID = (int)Session["UserID"];
            db.Rides.Add(ride);
            db.SaveChanges();
            return RedirectToAction("Index");
        }
    }
}
