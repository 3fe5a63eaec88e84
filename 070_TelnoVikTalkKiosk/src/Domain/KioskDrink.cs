/*
 * A drink entry of the kind listed in the mass update Drinks array, with a title and a
 * description. The parameterless constructor leaves both null.
 */
namespace TelnoVik.Talk.Kiosk.Domain
{
    public class KioskDrink
    {
        public KioskDrink()
        {
        }

        public KioskDrink(
            string title,
            string description)
        {
            Title = title;
            Description = description;
        }

        public string Title { get; private set; }
        public string Description { get; private set; }
    }
}
