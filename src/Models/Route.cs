/*
 * Route entity owned by one user, with name, description, region, link and an intensity labelled 1
 * to 5, plus the reviews, rides and tours that refer to it. AverageRating is computed from
 * whatever reviews the Reviews collection holds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Web;

namespace StartToBike.Models
{
    public class Route
    {
        public int ID { get; set; }


        [ForeignKey("Owner")]
        public int UserID { get; set; }
        public virtual User Owner { get; set; }


        [Display(Name = "Naam")]
        public string Name { get; set; }


        [Display(Name = "Beschrijving")]
        public string Description { get; set; }


        [Display(Name = "Regio")]
        public string Region { get; set; }


        [Display(Name = "Link")]
        public string RouteLink { get; set; }


        [Display(Name = "Intensiteit op schaal van 1 tot 5")]
        public int Intensity { get; set; }

        public virtual ICollection<Review> Reviews { get; set; }
        /// <summary>
        /// Has only a getter, so Entity Framework does not map it to a column; the value is
        /// recomputed on each read.
        /// </summary>
        public int AverageRating
        {
            get
            {
                
                double total = 0;
                // A null or empty collection gives 0, which lies outside the 1 to 5 rating scale.
                if(Reviews == null)
                    return 0;
                else
                if (Reviews.Count == 0)
                    return 0;
                else 
                {

                    foreach (Review review in Reviews)
                    {
                        total += review.Rating;
                    }
                    double average = total / Reviews.Count;
                    // Math.Round rounds halves to even by default: ratings 4 and 5 average 4.5 and
                    // give 4, and ratings 3 and 4 average 3.5 and also give 4.
                    return (int)Math.Round(average);
                }
            }
        }

        public virtual ICollection<Ride> Rides { get; set; }
        public virtual ICollection<Tour> Tours { get; set; }
    }
}
