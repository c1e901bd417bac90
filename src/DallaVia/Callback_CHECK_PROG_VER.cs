/*
 * Declares a delegate type whose handlers receive a WebAPI_UpdateFW value.
 */
namespace DallaVia
{
    public delegate void Callback_CHECK_PROG_VER(WebAPI_UpdateFW UpdateFW);
}
