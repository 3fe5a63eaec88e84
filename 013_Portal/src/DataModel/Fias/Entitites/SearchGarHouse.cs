namespace Portal.DataModel.Fias.Entitites
{
    public class SearchGarHouse
    {
        /// <summary>
        /// Номер дома
        /// </summary>
        [Newtonsoft.Json.JsonProperty("houseNum")]
        public string HouseNum { get; set; }

        /// <summary>
        /// Сокращенное наименование дома
        /// </summary>
        [Newtonsoft.Json.JsonProperty("houseAbbreviation")]
        public string HouseAbbreviation { get; set; }

        /// <summary>
        /// Тип дома
        /// </summary>
        [Newtonsoft.Json.JsonProperty("HouseType")]
        public GarHouseType? houseType { get; set; }

        /// <summary>
        /// Номер дополнения 1
        /// </summary>
        [Newtonsoft.Json.JsonProperty("addNum1")]
        public string AddNum1 { get; set; }

        /// <summary>
        /// Сокращенное наименование дополнения 1
        /// </summary>
        [Newtonsoft.Json.JsonProperty("addAbbreviation1")]
        public string AddAbbreviation1 { get; set; }

        /// <summary>
        /// Тип дополнения 1
        /// </summary> 
        [Newtonsoft.Json.JsonProperty("addType1")]
        public GarHouseAddType? AddType1 { get; set; }

        /// <summary>
        ///  Номер дополнения 2
        /// </summary>
        [Newtonsoft.Json.JsonProperty("addNum2")]
        public string AddNum2 { get; set; }

        /// <summary>
        /// Сокращенное наименование дополнения 2
        /// </summary>
        [Newtonsoft.Json.JsonProperty("addAbbreviation2")]
        public string AddAbbreviation2 { get; set; }

        /// <summary>
        ///  Тип дополнения 2
        /// </summary>
        [Newtonsoft.Json.JsonProperty("addType2")]
        public GarHouseAddType? AddType2 { get; set; }
    }
}
