/*
 * Comma-separated Facebook permission scopes used for permission checks and requests.
 */
namespace Aether.Facebook
{
    class Permission
    {
        public const string ALL_READ    = "user_friends,user_birthday,email";
        public const string ALL_PUBLISH  = "publish_actions";
        public const string FRIENDS       = "user_friends";
        public const string PUBLISH        = "publish_actions";
    }
}
