/*
 * Defines the user reply: the JsonBase fields plus a user object, whose id the constructor resets
 * to 0; a null user throws.
 */
namespace JALNEDOR.User
{
    using System;
    using Json;

    [Serializable]
    public class UserJson : JsonBase
    {
        public UserDto user;

        public UserJson(UserDto user)
        {
            this.user = user;
            this.user.id = 0;
        }
    }
}
