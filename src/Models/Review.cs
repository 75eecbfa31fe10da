/*
 * Review entity that links a rating and a text to a route and, optionally, to an owner.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace StartToBike.Models
{
    public class Review
    {
        public int ID { get; set; }

        /// <summary>
        /// Nullable, so a review may exist without an owner, while RouteID below is required.
        /// </summary>
        [ForeignKey("Owner")]
        public int? UserID { get; set; }


        [Display(Name = "Beoordeling op schaal van 1 tot 5")]
        public int Rating { get; set; }

        [Display(Name = "Beschrijf uw review")]
        public string ReviewText { get; set; }

        public int RouteID { get; set; }
        public virtual Route Route { get; set; }
        public virtual User Owner { get; set; }
    }
}
