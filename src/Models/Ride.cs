/*
 * Logged ride of one user, with date and time, distance and duration in minutes.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace StartToBike.Models
{
    public class Ride
    {
        public int ID { get; set; }


        [Display(Name = "Datum en tijd")]
        public DateTime DateTime { get; set; }


        [Display(Name = "Afstand")]
        public int Distance { get; set; }


        [Display(Name = "Duur in minuten")]
        public int Time { get; set; }

 
        /// <summary>
        /// Nullable, so a ride need not follow a saved route, while UserID below is required.
        /// </summary>
        public int? RouteID { get; set; }
        public virtual Route Route { get; set; }


        public int UserID { get; set; }
        public virtual User User { get; set; }
    }
}
