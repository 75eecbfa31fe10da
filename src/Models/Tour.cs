/*
 * Tour entity with an optional owner and route, plus participants, invites and chats. Its methods
 * change these objects in memory and leave saving to the caller. CreateInvite opens its own
 * DatabaseContext and keeps drawing codes until one matches no stored invite, then returns an
 * Invite bound to this tour that has not been added to any context. Join and SendChat add to the
 * collections already loaded.
 */
using StartToBike.DAL;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Web;

namespace StartToBike.Models
{
    public class Tour
    {
        public int ID { get; set; }


        [ForeignKey("Owner")]
        public int? UserID { get; set; }
        public virtual User Owner { get; set; }


        [Display(Name = "Omschrijving")]
        public string Description { get; set; }


        [Display(Name = "Naam")]
        public string Name { get; set; }


        [Display(Name = "Begindatum en -tijd")]
        public DateTime Start { get; set; }


        public int? RouteID { get; set; }
        public virtual Route Route { get; set; }


        public virtual ICollection<User> Participants { get; set; }
        public virtual ICollection<Invite> Invites { get; set; }
        public virtual ICollection<Chat> Chats { get; set; }

        public Invite CreateInvite()
        {
            Invite invite = new Invite();
           
            bool searching = true;
            string link = "";

            // The loop has no attempt limit and ends only when a code matches no stored invite.
            using (DatabaseContext db = new DatabaseContext())
            while (searching)
            {
                link = invite.GenerateLink();
                // The query runs against a context of its own, so invites that are added but
                // not yet saved are not counted.
                int duplicates = db.Invites.Where(i => i.Link == link).ToList().Count;
                if (duplicates == 0)
                {
                    searching = false;
                }
            }

            invite.Link = link;
            invite.Tour = this;
            // Copies the ID this object has at the moment of the call; the caller must still add
            // the invite to a context to store it.
            invite.TourID = ID;
            return invite;
        }

        public bool Join(User user)
        {

            // The owner cannot join; when UserID is null, this comparison is false and any user
            // passes this check.
            if(user.ID == UserID)
            {
                return false;
            }
            // Membership is checked by ID, not by reference, so a separate User object for the
            // same person is still found; Participants must not be null.
            List<int> usersInTourIDs = new List<int>();
            foreach(User u in  Participants)
            {
                usersInTourIDs.Add(u.ID);
            }

            if (usersInTourIDs.Contains(user.ID))
                return false;
            else
                Participants.Add(user);
            return true;
        }

        public bool SendChat(Chat chat)
        {
            // Always reports success; Chats must not be null.
            Chats.Add(chat);
            return true;
        }

    }

}
