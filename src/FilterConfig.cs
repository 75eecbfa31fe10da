/*
 * Registers HandleErrorAttribute globally so unhandled exceptions from any MVC action go through
 * its error handling.
 */
using System.Web;
using System.Web.Mvc;

namespace StartToBike
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
