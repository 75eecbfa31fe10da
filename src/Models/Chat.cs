/*
 * Chat message entity that ties a sender and a tour to a timestamped text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace StartToBike.Models
{
    public class Chat
    {
        public int ID { get; set; }

        /// <summary>
        /// Needed because the navigation property is called Sender, so the convention would not
        /// pair UserID with it.
        /// </summary>
        [ForeignKey("Sender")]
        public int UserID { get; set; }
        public virtual User Sender { get; set; }

        public DateTime SendDateTime { get; set; }

        [Display(Name = "Bericht")]
        public string Message { get; set; }

        public int TourID { get; set; }
        public virtual Tour Tour { get; set; }
    }
}
