/*
 * Names one storage container and the API key its client uses.
 */
using System.ComponentModel.DataAnnotations;

namespace Backyard.Files.Barrel;

public class ContainerConfiguration
{
    [Required]
    public string ContainerName { get; set; }

    public string ApiKey { get; set; }
}
