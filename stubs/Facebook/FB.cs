// Stands in for the Facebook SDK's sign-in and sharing (global FB, FBResult, FacebookDelegate;
// namespace Facebook's HttpMethod). Nothing reaches Facebook: the host (or a test) gives the user
// that Login signs in and API("/me") answers, the friends that API("/me/friends") answers and the
// pictures that API("/<id>/picture") answers; Feed records the post.
// Callbacks run at once, inside the call.
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;
using UnityEngine;

namespace Facebook
{
    public enum HttpMethod { GET, POST }
}

public delegate void FacebookDelegate(FBResult result);

/// <summary>What a call answers: Error on failure, else Text (JSON) or, for a picture, Texture.</summary>
public class FBResult
{
    public FBResult(string text, string error = null, Texture2D texture = null)
    {
        Text = text;
        Error = error;
        Texture = texture;
    }

    public string Error { get; private set; }
    public string Text { get; private set; }
    public Texture2D Texture { get; private set; }
}

public static class FB
{
    /// <summary>One post made through Feed.</summary>
    public class FeedPost
    {
        public string Id, ToId, Link, LinkName, LinkCaption, LinkDescription, Picture,
            MediaSource, ActionName, ActionLink, Reference;
        public Dictionary<string, string[]> Properties;
    }

    /// <summary>Host: the user id that Login signs in. Null or empty: login is cancelled.</summary>
    public static string HostUserId;

    /// <summary>Host: the signed-in user's names and e-mail that API("/me") answers.</summary>
    public static string HostFirstName, HostLastName, HostEmail;

    /// <summary>Host: each user's picture by id, that API("/<id>/picture") answers.</summary>
    public static Dictionary<string, Texture2D> HostPictures = new Dictionary<string, Texture2D>();

    /// <summary>Host: the friends that API("/me/friends") answers, as (id, name).</summary>
    public static List<(string Id, string Name)> HostFriends = new List<(string Id, string Name)>();

    /// <summary>For tests: the last post made through Feed (null before any).</summary>
    public static FeedPost LastFeed { get; private set; }

    static string userId;
    static int postCount;

    public static bool IsLoggedIn { get { return !string.IsNullOrEmpty(userId); } }

    /// <summary>The signed-in user's id; empty when signed out.</summary>
    public static string UserId { get { return userId ?? string.Empty; } }

    public static void Login(string scope = "", FacebookDelegate callback = null)
    {
        if (!string.IsNullOrEmpty(HostUserId))
        {
            userId = HostUserId;
            Answer(callback, new FBResult(Json.Serialize(new Dictionary<string, object> {
                { "is_logged_in", true }, { "user_id", userId } })));
        }
        else
        {
            // Cancelled by the player: no error, still signed out.
            userId = null;
            Answer(callback, new FBResult(Json.Serialize(new Dictionary<string, object> {
                { "is_logged_in", false }, { "cancelled", true } })));
        }
    }

    public static void Logout()
    {
        userId = null;
    }

    /// <summary>Back to the start: signed out, no host user, no friends, no pictures, no post.</summary>
    public static void Reset()
    {
        userId = null;
        HostUserId = HostFirstName = HostLastName = HostEmail = null;
        HostPictures = new Dictionary<string, Texture2D>();
        HostFriends = new List<(string Id, string Name)>();
        LastFeed = null;
        postCount = 0;
    }

    public static void Feed(
        string toId = "",
        string link = "",
        string linkName = "",
        string linkCaption = "",
        string linkDescription = "",
        string picture = "",
        string mediaSource = "",
        string actionName = "",
        string actionLink = "",
        string reference = "",
        Dictionary<string, string[]> properties = null,
        FacebookDelegate callback = null)
    {
        if (!IsLoggedIn)
        {
            Answer(callback, new FBResult(null, "Not logged in"));
            return;
        }
        postCount++;
        var post = new FeedPost {
            Id = UserId + "_" + postCount, ToId = toId, Link = link, LinkName = linkName,
            LinkCaption = linkCaption, LinkDescription = linkDescription, Picture = picture,
            MediaSource = mediaSource, ActionName = actionName, ActionLink = actionLink,
            Reference = reference, Properties = properties };
        LastFeed = post;
        Answer(callback, new FBResult(Json.Serialize(new Dictionary<string, object> {
            { "post_id", post.Id }, { "name", linkName }, { "caption", linkCaption },
            { "description", linkDescription }, { "link", link }, { "picture", picture } })));
    }

    /// <summary>Graph calls: "/me" ({"id","first_name","last_name","email"}), "/me/friends"
    /// ({"data":[{"id":..,"name":..}]}) and "/<id or me>/picture" (Texture).</summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
    {
        if (!IsLoggedIn)
        {
            Answer(callback, new FBResult(null, "Not logged in"));
            return;
        }
        string path = (query ?? string.Empty).Split('?')[0].Trim().TrimEnd('/');
        if (!path.StartsWith("/")) path = "/" + path;
        if (method == HttpMethod.GET && string.Equals(path, "/me/friends", StringComparison.OrdinalIgnoreCase))
        {
            var data = new List<object>();
            foreach (var friend in HostFriends)
                data.Add(new Dictionary<string, object> { { "id", friend.Id }, { "name", friend.Name } });
            Answer(callback, new FBResult(Json.Serialize(new Dictionary<string, object> { { "data", data } })));
        }
        else if (method == HttpMethod.GET && string.Equals(path, "/me", StringComparison.OrdinalIgnoreCase))
        {
            Answer(callback, new FBResult(Json.Serialize(new Dictionary<string, object> {
                { "id", userId }, { "first_name", HostFirstName }, { "last_name", HostLastName }, { "email", HostEmail } })));
        }
        else if (method == HttpMethod.GET && path.EndsWith("/picture", StringComparison.OrdinalIgnoreCase))
        {
            string id = path.Substring(1, path.Length - "/picture".Length - 1);
            Texture2D picture;
            if (HostPictures.TryGetValue(id == "me" ? userId : id, out picture))
                Answer(callback, new FBResult(string.Empty, null, picture));
            else
                Answer(callback, new FBResult(null, "No picture for " + id));
        }
        else
        {
            Answer(callback, new FBResult(null, "Unsupported request: " + method + " " + query));
        }
    }

    static void Answer(FacebookDelegate callback, FBResult result)
    {
        if (callback != null) callback(result);
    }
}
