using System.Web.Mvc;

namespace StartToBike.Controllers
{
    /// <summary>
    /// Sends a visitor who is not logged in to the login page.
    /// </summary>
    public class LoginRequiredAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (filterContext.HttpContext.Session["UserID"] == null)
                filterContext.Result = new RedirectResult("~/Account/Login");
        }
    }
}
