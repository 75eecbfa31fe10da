/*
 * xUnit tests that call the controllers directly against the real database. A fake HttpContext
 * with an in-memory session stands in for a browser. Each test registers fresh users with GUID
 * e-mails through AccountController, so rows left by other tests never clash. Results are read
 * back through a new DatabaseContext to see what was actually saved. Parallel runs are turned off
 * because the tests share the database and the static email field.
 */
using StartToBike;
using StartToBike.Controllers;
using StartToBike.DAL;
using StartToBike.Models;
using StartToBike.ViewModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SiteTests
{
    /// <summary>
    /// Only the indexer is overridden, backed by a Hashtable that gives null for a missing key, as
    /// LoginRequiredAttribute expects for a visitor who is not signed in.
    /// </summary>
    class State : HttpSessionStateBase
    {
        Hashtable values = new Hashtable();
        public override object this[string name] { get { return values[name]; } set { values[name] = value; } }
    }

    class Visitor : HttpContextBase
    {
        HttpSessionStateBase session = new State();
        public override HttpSessionStateBase Session { get { return session; } }
        /// <summary>
        /// Throws if the visitor never signed in, because a null session value cannot unbox to int.
        /// </summary>
        public int ID { get { return (int)session["UserID"]; } }

        /// <summary>
        /// Each call makes a new controller bound to this visitor's context, so later requests
        /// share the session as one browser would. RouteData is empty because no routing takes
        /// place.
        /// </summary>
        public T Go<T>() where T : Controller, new()
        {
            var controller = new T();
            controller.ControllerContext = new ControllerContext(this, new System.Web.Routing.RouteData(), controller);
            return controller;
        }
    }

    static SiteTests() { Database.SetInitializer(new DatabaseInitializer()); }

    /// <summary>
    /// Holds the e-mail of the most recent NewUser, which tests reuse as a unique route or tour
    /// name.
    /// </summary>
    static string email;

    static Visitor NewUser(string confirm = "geheim")
    {
        var visitor = new Visitor();
        // When confirm is not "geheim", Register returns the form with an error, so nothing is
        // saved and the visitor's session stays empty.
        visitor.Go<AccountController>().Register(new RegisterViewModel { User = new User { Email = email = Guid.NewGuid().ToString(), Password = "geheim" }, PasswordConfirm = confirm });
        return visitor;
    }

    /// <summary>
    /// Fails with a cast exception when the action redirected instead of returning a view.
    /// </summary>
    static T Model<T>(ActionResult result) { return (T)((ViewResult)result).Model; }

    [Fact]
    public void InitializerMakesDatabaseThatAnotherContextReads()
    {
        using (var db = new DatabaseContext())
        {
            // Delete followed by a forced Initialize makes DatabaseInitializer build the schema
            // from nothing.
            db.Database.Delete();
            db.Database.Initialize(true);
            db.Users.Add(new User { Email = "opgeslagen" });
            db.SaveChanges();
        }
        Assert.True(new DatabaseContext().Users.Any(u => u.Email == "opgeslagen"));
    }

    [Fact]
    public void FilterConfigRegistersErrorView()
    {
        var filters = new GlobalFilterCollection();
        FilterConfig.RegisterGlobalFilters(filters);
        Assert.Equal("Error", ((HandleErrorAttribute)filters.Single().Instance).View);
    }

    [Fact]
    public void LoginNeedsTheRegisteredPasswordAndRegisterTheSameConfirmation()
    {
        var user = new DatabaseContext().Users.Find(NewUser().ID);
        Assert.NotEqual("geheim", user.Password);
        // The mismatched confirmation leaves this visitor signed out, so its only way to get an ID
        // is the Login below.
        var visitor = NewUser("anders");
        Assert.False(new DatabaseContext().Users.Any(u => u.Email == email));
        visitor.Go<AccountController>().Login(new User { Email = user.Email, Password = "fout" });
        Assert.Null(visitor.Session["UserID"]);
        visitor.Go<AccountController>().Login(new User { Email = user.Email, Password = "geheim" });
        Assert.Equal(user.ID, visitor.ID);
    }

    [Fact]
    public void RouteListShowsAverageOfReviews()
    {
        var visitor = NewUser();
        // Calling the action directly skips model binding, so ModelState is empty and IsValid is
        // true.
        visitor.Go<RoutesController>().Create(new Route { Name = email });
        int id = new DatabaseContext().Routes.Single(r => r.Name == email).ID;
        foreach (int rating in new[] { 4, 4, 5 })
            visitor.Go<RoutesController>().Review(new Review { RouteID = id, Rating = rating });
        // Reviews rated 4, 4 and 5 (sum 13 over three) are expected to give an AverageRating equal
        // to 4.
        Assert.Equal(4, Model<List<Route>>(visitor.Go<RoutesController>().Index()).Single(r => r.ID == id).AverageRating);
    }

    [Fact]
    public void RidesShowOnlyForTheirUser()
    {
        var visitor = NewUser();
        visitor.Go<RidesController>().Create(new Ride());
        visitor.Go<RidesController>().Create(new Ride { RouteID = 1 });
        // Both rides come back in insertion order, the first with no route.
        Assert.Equal(new int?[] { null, 1 }, Model<List<Ride>>(visitor.Go<RidesController>().Index()).Select(r => r.RouteID));
        // A second, fresh user sees none of the first user's rides.
        Assert.Empty(Model<List<Ride>>(NewUser().Go<RidesController>().Index()));
    }

    [Fact]
    public void InviteCodeLetsAnotherUserJoinOnceAndChat()
    {
        var owner = NewUser();
        owner.Go<ToursController>().Create(new Tour { Name = email });
        int id = new DatabaseContext().Tours.Single(t => t.Name == email).ID;
        string code = Model<Invite>(owner.Go<ToursController>().Invite(id)).Link;
        var guest = NewUser();
        // The first join redirects to Index; the second join by the same guest and the owner's
        // join both fall back to the form.
        Assert.IsType<RedirectToRouteResult>(guest.Go<ToursController>().Join(code));
        Assert.IsType<ViewResult>(guest.Go<ToursController>().Join(code));
        Assert.IsType<ViewResult>(owner.Go<ToursController>().Join(code));
        Assert.Equal(id, Model<List<Tour>>(guest.Go<ToursController>().Index()).Single().ID);
        foreach (var visitor in new[] { owner, guest })
            visitor.Go<ToursController>().Chat(id, new TourChatViewModel { NewChat = new Chat { Message = "Hallo" } });
        var chats = Model<TourChatViewModel>(owner.Go<ToursController>().Chat(id)).Chats.Select(c => c.Message + c.Sender.ID);
        // Each message is expected with its sender's ID, owner first, matching the order in which
        // they were sent.
        Assert.Equal(new[] { "Hallo" + owner.ID, "Hallo" + guest.ID }, chats);
    }

    [Fact]
    public void TrainingAnswersComeBack()
    {
        var answers = new TrainingQuestionsViewModel { Experience = 1, Length = 180, Weight = 75, Age = 40 };
        // Same asserts that the view model is the very instance that was posted.
        Assert.Same(answers, Model<TrainingQuestionsViewModel>(new TrainingController().Index(answers)));
    }
}
