/*
 * Action filter that runs before the action and, when the session has no UserID, sets a redirect
 * to the login page as the result so the action body never runs.
 */
using System.Web.Mvc;

namespace StartToBike.Controllers
{
    public class LoginRequiredAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext filterContext)
        {
            if (filterContext.HttpContext.Session["UserID"] == null)
                filterContext.Result = new RedirectResult("~/Account/Login");
        }
    }
}
