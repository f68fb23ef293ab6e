/*
 * Fixed web locations of the app invite page, its image and a feed share page.
 */
namespace Aether.Facebook
{
    class Url
    {
        public const string AppInvite    = "http://cdn.gamestudio.example/fb/appinvite.html";
        public const string AppInviteImg = "http://cdn.gamestudio.example/fb/FB_invite.png";
        public const string FeedShare      = "http://cdn.gamestudio.example/fb/sharefeed.html";
    }
}
