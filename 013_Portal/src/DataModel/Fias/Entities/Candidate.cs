using l;
using Portal.DataModel.Fias.Entitites;

namespace Portal.DataModel.Fias.Entities
{
    public class Candidate
    {
        [Json.cr("Address")]
        public StructuredAddress Address { get; set; }

        /// <summary>
        /// Список описаний узлов: узел - понятие из таблицы (адрес=Таблица[Список Узлов])
        /// </summary>
        [Json.cr("Description")]
        public Segment[] Description { get; set; }

        /// <summary>
        ///  Значение правдоподобия должно находиться в интервале от 0 (неправдоподобный) до 1 (в точности правдоподобный). 
        /// </summary>
        [Json.cr("Likelihood")]
        public double Likelihood { get; set; }
    }
}
