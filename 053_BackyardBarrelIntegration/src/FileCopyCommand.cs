/*
 * Copy request whose Source is required under DataAnnotations validation; Overwrite defaults to
 * false.
 */
using System.ComponentModel.DataAnnotations;

namespace Backyard.Barrel.Integration
{
    public class FileCopyCommand
    {
        [Required]
        public string Source { get; set; }
        public bool Overwrite { get; set; }
    }
}
