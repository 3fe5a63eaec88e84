using Portal.Addresses;
using System;

namespace Portal.DataModel.Addresses.Entities
{
    /// <summary>
    /// A house address element with its number range, structure number, building number and status
    /// codes.
    /// </summary>
    public class HouseInfo : AddressItem
    {
        /// <summary>
        /// Диапазон интервала улицы
        /// </summary>
        public HouseRange Range { get; set; }

        /// <summary>
        /// Номер строения
        /// </summary>
        public string StructureNumber { get; set; }

        /// <summary>
        /// Код корпуса
        /// </summary>
        public string BuildingNumber { get; set; }

        /// <summary>
        /// Код статуса строения
        /// </summary>
        public StructureStatus StructureStatus { get; set; }

        /// <summary>
        /// Код статуса владения
        /// </summary>
        public EstateStatus EstateStatus { get; set; }
    }

    /// <summary>
    /// A numbered range of houses. Start and End may be null.
    /// </summary>
    public class HouseRange
    {
        /// <summary>
        /// Parameterless constructor used for deserialization.
        /// </summary>
        public HouseRange()
        {
        }

        /// <summary>
        /// Значение диапазона начала интервала
        /// </summary>
        public int? Start { get; set; }

        /// <summary>
        /// Значение диапазона конца интервала
        /// </summary>
        public int? End { get; set; }

        /// <summary>
        /// Тип диапазона
        /// </summary>
        public HouseRangeType Type { get; set; }

        public HouseRange(int? start, int? end, HouseRangeType type)
        {
            Start = start;
            End = end;
            Type = type;
        }

        public override string ToString()
        {
            // Formats as "Type(Start-End)". A null bound prints empty, for example "Odd(1-)".
            return $"{Type}({Start}-{End})";
        }
    }
}
