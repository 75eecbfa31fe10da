using StartToBike.DAL;
using System.Web.Mvc;

namespace StartToBike.Controllers
{
    /// <summary>
    /// Gives a controller its own context, disposed together with the controller.
    /// </summary>
    public abstract class DatabaseController : Controller
    {
        protected DatabaseContext db = new DatabaseContext();

        protected override void Dispose(bool disposing)
        {
            db.Dispose();
            base.Dispose(disposing);
        }
    }
}
