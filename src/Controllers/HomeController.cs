/*
 * Serves the start page, which Register and Login redirect to after success.
 */
using System.Web.Mvc;

namespace StartToBike.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }
    }
}
