/*
 * Exposes three HTTP endpoints under the api route. Each one passes its inputs straight to the
 * GarriRia service from the injected UnitOfWork and returns the result with 200. Each action
 * catches only BadRequestException and turns it into a 400 ErrorResponse body, with the exception
 * message as detail and the request path as instance. Any other exception is not caught by the
 * action.
 */
using System;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;
using Microsoft.Extensions.Configuration;
using GarriRia.Entitites;

namespace GarriRia.Controllers
{
    /// <summary>
    /// ApiController makes the framework reject invalid models with an automatic 400 and bind the
    /// complex StatusRequest parameter from the request body.
    /// </summary>
    [Route("api")]
    [ApiController]
    public class PrinonoController : ControllerBase
    {

        private readonly UnitOfWork _unitOfWork;
      

        public PrinonoController(UnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }


    
        [HttpGet("getOrders")]
        public async Task<IActionResult> getOrders(string csn, string status, string no, int? pageNumber, int? pageSize)
        {
            try
            {
                // Reading GarriRia goes through the service provider on each access. pageNumber
                // and pageSize are forwarded as given, null included.
                var result = await _unitOfWork.GarriRia.getOrders(csn, status, no, pageNumber, pageSize);
                return Ok(result);
            }
            catch (BadRequestException ex)
            {
                // The title differs per endpoint, so a client can tell which operation failed. The
                // status is set by hand to match the BadRequest result.
                var problem = new ErrorResponse()
                {
                    type = "error",
                    title = "Sipariş Listesi",
                    status = 400,
                    detail = ex.Message,
                    instance = HttpContext.Request.Path
                };
                return BadRequest(problem);
            }
        }

        [HttpGet("getOrderById")]
        public async Task<IActionResult> getOrderById(string id, string csn)
        {
            try
            {
                var result = await _unitOfWork.GarriRia.getOrderById(id, csn);
                return Ok(result);
            }
            catch (BadRequestException ex)
            {
                var problem = new ErrorResponse()
                {
                    type = "error",
                    title = "Sipariş Detayı",
                    status = 400,
                    detail = ex.Message,
                    instance = HttpContext.Request.Path
                };
                return BadRequest(problem);
            }
        }


        [HttpPost("updateOrderStatus")]
        public async Task<IActionResult> updateOrderStatus(StatusRequest request)
        {
            try
            {
                var result = await _unitOfWork.GarriRia.updateOrderStatus(request);
                return Ok(result);
            }
            catch (BadRequestException ex)
            {
                var problem = new ErrorResponse()
                {
                    type = "error",
                    title = "Durum Güncelleme",
                    status = 400,
                    detail = ex.Message,
                    instance = HttpContext.Request.Path
                };
                return BadRequest(problem);
            }
        }

    }
}
