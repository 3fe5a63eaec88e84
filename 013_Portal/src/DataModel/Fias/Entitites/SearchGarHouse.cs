namespace Portal.DataModel.Fias.Entitites
{
    public class SearchGarHouse
    {
        /// <summary>
        /// Номер дома
        /// </summary>
        [l.Json.cr("houseNum")]
        public string HouseNum { get; set; }

        /// <summary>
        /// Сокращенное наименование дома
        /// </summary>
        [l.Json.cr("houseAbbreviation")]
        public string HouseAbbreviation { get; set; }

        /// <summary>
        /// Тип дома
        /// </summary>
        [l.Json.cr("HouseType")]
        public GarHouseType? houseType { get; set; }

        /// <summary>
        /// Номер дополнения 1
        /// </summary>
        [l.Json.cr("addNum1")]
        public string AddNum1 { get; set; }

        /// <summary>
        /// Сокращенное наименование дополнения 1
        /// </summary>
        [l.Json.cr("addAbbreviation1")]
        public string AddAbbreviation1 { get; set; }

        /// <summary>
        /// Тип дополнения 1
        /// </summary> 
        [l.Json.cr("addType1")]
        public GarHouseAddType? AddType1 { get; set; }

        /// <summary>
        ///  Номер дополнения 2
        /// </summary>
        [l.Json.cr("addNum2")]
        public string AddNum2 { get; set; }

        /// <summary>
        /// Сокращенное наименование дополнения 2
        /// </summary>
        [l.Json.cr("addAbbreviation2")]
        public string AddAbbreviation2 { get; set; }

        /// <summary>
        ///  Тип дополнения 2
        /// </summary>
        [l.Json.cr("addType2")]
        public GarHouseAddType? AddType2 { get; set; }
    }
}
