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
            ViewBag.Answered = ModelState.IsValid;
            return View(answers);
        }
    }
}
