/*
 * Shows a questionnaire and, on post, renders the same view with the bound answers; nothing is
 * stored or computed here.
 */
using StartToBike.ViewModels;
using System.Web.Mvc;

namespace StartToBike.Controllers
{
    public class TrainingController : Controller
    {
        public ActionResult Index()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Index(TrainingQuestionsViewModel answers)
        {
            return View(answers);
        }
    }
}
