/*
 * Receives lists of permissions through the Success and Failure callbacks.
 */
using System.Collections.Generic;

namespace JALNEDOR {

    public interface IRequestPermissionsEvent {

        void Success(List<Permission> successPermissions);

        void Failure(List<Permission> failurePermissions);
    }
}
