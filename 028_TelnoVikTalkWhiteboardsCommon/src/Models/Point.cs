namespace TelnoVik.Talk.Whiteboards.Common.Models;

public record Point(double X, double Y);
