/*
 * Group tours. A signed-in user creates a tour and makes an invite, and another user posts the
 * invite's Link code to Join. Members then exchange chat messages, which are shown in send order.
 * Index lists the tours the user owns or has joined. Membership and chat changes go through
 * Tour.Join and Tour.SendChat on the loaded entity, and one SaveChanges then stores them.
 */
using StartToBike.Models;
using StartToBike.ViewModels;
using System;
using System.Linq;
using System.Web.Mvc;

namespace StartToBike.Controllers
{
    [LoginRequired]
    public class ToursController : DatabaseController
    {
        public ActionResult Index()
        {
            int userID = (int)Session["UserID"];
            // Matches tours the user created as well as tours where the user is among the
            // Participants.
            return View(db.Tours.Where(t => t.UserID == userID || t.Participants.Any(u => u.ID == userID)).ToList());
        }

        public ActionResult Create()
        {
            ViewBag.RouteID = new SelectList(db.Routes.ToList(), "ID", "Name");
            return View();
        }

        [HttpPost]
        public ActionResult Create(Tour tour)
        {
            if (!ModelState.IsValid)
            {
                ViewBag.RouteID = new SelectList(db.Routes.ToList(), "ID", "Name");
                return View(tour);
            }
            tour.UserID = (int)Session["UserID"];
            db.Tours.Add(tour);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        [HttpPost]
        public ActionResult Invite(int id)
        {
            Invite invite = db.Tours.Find(id).CreateInvite();
            db.Invites.Add(invite);
            db.SaveChanges();
            // The invite is shown after saving; its Link is the code another user types into Join.
            return View(invite);
        }

        public ActionResult Join()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Join(string code)
        {
            Invite invite = db.Invites.FirstOrDefault(i => i.Link == code);
            // Join returns false when the user cannot join. The tests show that a second join by
            // the same guest and a join by the owner both fail, and they get the same message as
            // an unknown code.
            if (invite == null || !invite.Tour.Join(db.Users.Find((int)Session["UserID"])))
            {
                ModelState.AddModelError("", "Met deze code kunt u niet (nog eens) meedoen.");
                return View();
            }
            // No Add is needed: Join changed the tracked tour, so SaveChanges stores the new
            // participant.
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        public ActionResult Chat(int id)
        {
            Tour tour = db.Tours.Find(id);
            // Chats are ordered oldest first. NewChat is an empty instance that the form binds
            // into.
            return View(new TourChatViewModel { Tour = tour, Chats = tour.Chats.OrderBy(c => c.SendDateTime), NewChat = new Chat() });
        }

        [HttpPost]
        public ActionResult Chat(int id, TourChatViewModel model)
        {
            Chat chat = model.NewChat;
            // The sender and time are set on the server, overwriting whatever the form posted for
            // them.
            chat.UserID = (int)Session["UserID"];
            chat.SendDateTime = DateTime.Now;
            db.Tours.Find(id).SendChat(chat);
            db.SaveChanges();
            // Redirects to the GET Chat action so that reloading the page does not post the
            // message again.
            return RedirectToAction("Chat", new { id });
        }
    }
}
