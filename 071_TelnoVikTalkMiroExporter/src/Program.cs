/*
 * Starts the exporter's web host. It sets up logging, controllers and Swagger, binds the Miro,
 * Worker and S3 configuration sections, and registers the worker, scheduler, storage and uploader
 * as singletons. Once the app is built, it awaits the worker's Start before the HTTP host begins
 * serving.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Options;
using Serilog;
using TelnoVik.Talk.MiroExporter.ApiExecuting;
using TelnoVik.Talk.MiroExporter.Configuration;
using TelnoVik.Talk.MiroExporter.Services;

namespace TelnoVik.Talk.MiroExporter;

public class Program
{
    public static async Task Main(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);

        // Add services to the container.

        builder.Services.AddSerilog((_, loggerConfiguration) => loggerConfiguration.ReadFrom.Configuration(builder.Configuration).Enrich.FromLogContext());

        builder.Services.AddEndpointsApiExplorer()
               .AddSwaggerGen()
               .AddControllers();

        builder.Services.AddOptions<MiroConfiguration>()
               .Bind(builder.Configuration.GetSection("Miro"));
        // Registering the bound value itself lets services take MiroConfiguration directly instead
        // of IOptions; the Worker and S3 registrations follow the same pattern.
        builder.Services.AddSingleton(sp => sp.GetRequiredService<IOptions<MiroConfiguration>>().Value);

        // Configure runs after Bind, so the machine name replaces any Name set in the Worker
        // section.
        builder.Services.AddOptions<WorkerConfiguration>()
               .Bind(builder.Configuration.GetSection("Worker"))
               .Configure(opts => opts.Name = Environment.MachineName);
        builder.Services.AddSingleton(sp => sp.GetRequiredService<IOptions<WorkerConfiguration>>().Value);

        builder.Services.AddOptions<S3Configuration>()
               .Bind(builder.Configuration.GetSection("S3"));
        builder.Services.AddSingleton(sp => sp.GetRequiredService<IOptions<S3Configuration>>().Value);

        builder.Services.AddSingleton<IWorkerService, WorkerService>();
        builder.Services.AddSingleton<IWorkerTaskScheduler, WorkerTaskScheduler>();
        builder.Services.AddSingleton<IS3FileStorage, S3FileStorage>();
        builder.Services.AddSingleton<IFileUploader, FileUploader>();

        var app = builder.Build();


        // Configure the HTTP request pipeline.
        if (app.Environment.IsDevelopment())
        {
            app.UseSwagger();
            app.UseSwaggerUI();
        }

        app.MapControllers();

        // The worker starts before app.Run, so if Start throws, Main ends before the HTTP
        // endpoints ever listen.
        var worker = app.Services.GetRequiredService<IWorkerService>();
        await worker.Start();

        app.Run();
    }
}
