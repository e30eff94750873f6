/*
 * Translates the EWS photo lookup status into the domain avatar status. Any value other than the
 * three handled cases throws ArgumentOutOfRangeException.
 */
using System;
using Calendars.Domain;
using Microsoft.Exchange.WebServices.Data;

namespace Ews.Extensions;

internal static class ContactAvatarExtensions
{
    public static ContactAvatarStatus ToContactAvatarStatus(this GetUserPhotoStatus status)
    {
        return status switch
        {
            GetUserPhotoStatus.PhotoReturned => ContactAvatarStatus.Success,
            GetUserPhotoStatus.PhotoUnchanged => ContactAvatarStatus.UnModified,
            GetUserPhotoStatus.PhotoOrUserNotFound => ContactAvatarStatus.NotFound,
            _ => throw new ArgumentOutOfRangeException(nameof(status), status, null)
        };
    }
}
