/*
 * Chat page model that holds a tour, the messages to show and a Chat that the new message form
 * binds to.
 */
using StartToBike.Models;
using System.Collections.Generic;

namespace StartToBike.ViewModels
{
    public class TourChatViewModel
    {
        public Tour Tour { get; set; }
        public IEnumerable<Chat> Chats { get; set; }
        public Chat NewChat { get; set; }
    }
}
