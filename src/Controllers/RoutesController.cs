/*
 * Route catalogue. Anyone may list and view routes, but creating a route or posting a review needs
 * a signed-in user, whose session ID is stamped on the new row.
 */
using StartToBike.Models;
using System.Linq;
using System.Web.Mvc;

namespace StartToBike.Controllers
{
    public class RoutesController : DatabaseController
    {
        public ActionResult Index()
        {
            return View(db.Routes.ToList());
        }

        public ActionResult Details(int id)
        {
            // Find gives null for an id with no route, and that null is passed to the view as its
            // model.
            return View(db.Routes.Find(id));
        }

        [LoginRequired]
        public ActionResult Create()
        {
            return View();
        }

        [HttpPost, LoginRequired]
        public ActionResult Create(Route route)
        {
            if (!ModelState.IsValid)
                return View(route);
            route.UserID = (int)Session["UserID"];
            db.Routes.Add(route);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        [HttpPost, LoginRequired]
        public ActionResult Review(Review review)
        {
            if (ModelState.IsValid)
            {
                review.UserID = (int)Session["UserID"];
                db.Reviews.Add(review);
                db.SaveChanges();
            }
            // Redirects to the route's details page whether or not the review was valid. An
            // invalid review is not saved and shows no error; RouteID comes from the posted form.
            return RedirectToAction("Details", new { id = review.RouteID });
        }
    }
}
