/*
 * Builds the host with controllers, scoped UnitOfWork and GarriRia services and request/response
 * logging, then runs it.
 */
using GarriRia;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers();
builder.Services.AddScoped<UnitOfWork>();
builder.Services.AddScoped<GarriRia.GarriRia>();

var app = builder.Build();
app.UseRequestResponseLogging();
app.MapControllers();
app.Run();
