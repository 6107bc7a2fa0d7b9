/*
 * Makes every controller disposable and lets Unauthorized return a 401 carrying a message.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace RenlaVia.Api.Controllers;

public abstract class BaseController : ControllerBase, IDisposable
{
    public abstract void Dispose();

    protected ObjectResult Unauthorized(object value) => StatusCode(401, value);
}
