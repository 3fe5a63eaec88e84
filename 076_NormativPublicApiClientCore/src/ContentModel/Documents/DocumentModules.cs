/*
 * Fixed catalogue of content module ids: named constants, a title for each listed module, and two
 * lists that split modules into public ones and privately published ones. Everything is static and
 * built once when the type initializes. Callers look modules up through FindModuleTitle and
 * IsContractModule and get both lists together through PublicAndPrivateModules.
 */
using System.Collections.Generic;
using System.Linq;

namespace Normativ.PublicApi.Client.Core.ContentModel.Documents
{
    /// <summary>
    /// Adding a module means adding its constant and, if it should be listed, adding it to
    /// moduleTitles and to publicModules or privateModules. Nothing ties these together, so a
    /// constant missing from moduleTitles makes FindModuleTitle return null for it.
    /// </summary>
    public static class DocumentModules
    {
        /// <summary>
        /// These are const, so their values are copied into calling assemblies at compile time.
        /// Changing one takes effect only after every caller is recompiled.
        /// </summary>
        public const int ModuleIdRussia = 1;
        public const int ModuleIdArbitrage = 7;
        public const int ModuleIdLetters = 8;

        /// <summary>
        /// Going by their titles in moduleTitles, this group covers blank forms, contracts, typical
        /// contracts, auditor consultations, reference information and legal methodologies.
        /// </summary>
        public const int ModuleIdBlank = 44;
        public const int ModuleIdDogovor = 45;
        /// <summary>
        /// 92 is far from its neighbours in value, but IsContractModule treats it as a contract
        /// module alongside 45.
        /// </summary>
        public const int ModuleIdTipDogovor = 92;
        public const int ModuleIdAuditor = 46;
        public const int ModuleIdMainInfo = 41;
        public const int ModuleIdMetodika = 50;

        /// <summary>
        /// Regional legislation modules, one per region going by their titles. The ids are neither
        /// contiguous nor ordered, so never derive one from another or iterate over a numeric
        /// range.
        /// </summary>
        public const int ModuleIdMoscow = 3;
        public const int ModuleIdSverdlovsk = 115;
        public const int ModuleIdSPb = 178;
        public const int ModuleIdOmsk = 206;
        public const int ModuleIdPerm = 129;
        public const int ModuleIdPrimorye = 107;
        public const int ModuleIdMordovia = 220;
        public const int ModuleIdSahalin = 195;
        public const int ModuleIdTatarstan = 140;
        public const int ModuleIdIvanovo = 457;
        public const int ModuleIdIrkutsk = 123;
        public const int ModuleIdLipetsk = 225;
        public const int ModuleIdVologda = 112;
        public const int ModuleIdStavropol = 117;
        public const int ModuleIdNovosibirsk = 170;
        public const int ModuleIdKrasnodar = 130;
        public const int ModuleIdChelyabinsk = 174;
        public const int ModuleIdAmur = 118;
        public const int ModuleIdCrimea = 182;
        public const int ModuleIdBashkortostan = 103;
        public const int ModuleIdVolgograd = 137;
        public const int ModuleIdRostov = 135;
        public const int ModuleIdKarelia = 110;
        public const int ModuleIdKrasnoyarsk = 126;
        public const int ModuleIdNizhnyNovgorod = 152;
        public const int ModuleIdNovgorod = 155;
        public const int ModuleIdOrenburg = 156;
        public const int ModuleIdTomsk = 180;
        public const int ModuleIdKabarBal = 181;
        public const int ModuleIdKarachayCherkessia = 146;
        /// <summary>
        /// Authored materials, reviews, news, bills and methodology modules. 98 and 99 are both
        /// listed as public, and the titles mark 99 as documents excluded from search.
        /// </summary>
        public const int ModuleIdNormativArticles = 51;
        public const int ModuleIdBuhonlineArticles = 53;
        public const int ModuleIdReviews = 54;
        public const int ModuleIdFnsNews = 55;
        public const int ModuleIdProvodki = 91;
        public const int ModuleIdNormativMethodics = 56;
        public const int ModuleIdBills = 57;
        public const int ModuleIdRostrud = 58;
        public const int ModuleIdZakupkiArticles = 59;
        public const int ModuleIdDump = 98;
        public const int ModuleIdDumpWithoutSearch = 99;
        public const int ModuleIdStaffingMetodics = 60;
        public const int ModuleIdMetodicsForProfi = 61;

        /// <summary>
        /// A second group of regional legislation modules, treated the same as the first group in
        /// every list and lookup here.
        /// </summary>
        public const int ModuleIdYugra = 111;
        public const int ModuleIdAltai = 122;
        public const int ModuleIdTumen = 173;
        public const int ModuleIdYamal = 183;
        public const int ModuleIdHabarovsk = 127;
        public const int ModuleIdMurmansk = 157;
        public const int ModuleIdVoronezh = 196;
        public const int ModuleIdKaliningrad = 139;
        public const int ModuleIdKemerovo = 144;
        public const int ModuleIdPskov = 161;

        /// <summary>
        /// The only member of privateModules. It has no entry in moduleTitles, so FindModuleTitle
        /// returns null for it.
        /// </summary>
        public const int ModuleIdReferentGreyDocumentUpdates = 999;

        /// <summary>
        /// Zero appears in no list and has no title, so it is neither public nor private and its
        /// title lookup gives null.
        /// </summary>
        public const int ModuleIdUnknown = 0;

        /// <summary>
        /// The collection initializer calls Add for each pair. A repeated key would throw during
        /// type initialization and make every later use of DocumentModules fail with
        /// TypeInitializationException. Each id in publicModules has an entry here, and entry order
        /// does not affect lookups.
        /// </summary>
        private static readonly IDictionary<int, string> moduleTitles = new Dictionary<int, string>
        {
            {ModuleIdRussia, "Федеральное законодательство"},
            {ModuleIdLetters, "Письма"},
            {ModuleIdArbitrage, "Судебная и арбитражная практика"},

            {ModuleIdBlank, "Бланки"},
            {ModuleIdDogovor, "Договоры"},
            {ModuleIdTipDogovor, "Типовые договоры"},
            {ModuleIdAuditor, "Консультации аудиторов"},
            {ModuleIdMainInfo, "Справочная информация"},
            {ModuleIdMetodika, "Правовые методики"},
            {ModuleIdStaffingMetodics, "Кадровые методики"},
            {ModuleIdMetodicsForProfi, "Методики для Профи"},

            {ModuleIdMoscow, "Региональное законодательство Москвы и МО"},
            {ModuleIdSverdlovsk, "Региональное законодательство Свердловской области"},
            {ModuleIdSPb, "Региональное законодательство Санкт-Петербурга и Ленинградской области"},
            {ModuleIdOmsk, "Региональное законодательство Омской области"},
            {ModuleIdPerm, "Региональное законодательство Пермского края"},
            {ModuleIdPrimorye, "Региональное законодательство Приморского края"},
            {ModuleIdMordovia, "Региональное законодательство Республики Мордовия"},
            {ModuleIdSahalin, "Региональное законодательство Сахалинской области"},
            {ModuleIdTatarstan, "Региональное законодательство Республики Татарстан"},
            {ModuleIdIvanovo, "Региональное законодательство Ивановской области"},
            {ModuleIdIrkutsk, "Региональное законодательство Иркутской области"},
            {ModuleIdLipetsk, "Региональное законодательство Липецкой области"},
            {ModuleIdVologda, "Региональное законодательство Вологодской области"},
            {ModuleIdStavropol, "Региональное законодательство Ставропольского края"},
            {ModuleIdNovosibirsk, "Региональное законодательство Новосибирской области"},
            {ModuleIdKrasnodar, "Региональное законодательство Краснодарского края"},
            {ModuleIdChelyabinsk, "Региональное законодательство Челябинской области"},
            {ModuleIdAmur, "Региональное законодательство Амурской области"},
            {ModuleIdCrimea, "Региональное законодательство Крыма и Севастополя"},
            {ModuleIdKarachayCherkessia, "Региональное законодательство Карачево-Черкесии"},
            {ModuleIdBashkortostan, "Региональное законодательство Башкортостана"},
            {ModuleIdRostov, "Региональное законодательство Ростовской области"},
            {ModuleIdKarelia, "Региональное законодательство Республики Карелия"},
            {ModuleIdKrasnoyarsk, "Региональное законодательство Красноярского края"},
            {ModuleIdNizhnyNovgorod, "Региональное законодательство Нижегородской области"},
            {ModuleIdNovgorod, "Региональное законодательство Новгородской области"},
            {ModuleIdOrenburg, "Региональное законодательство Оренбургской области"},
            {ModuleIdTomsk, "Региональное законодательство Томской области"},
            {ModuleIdKabarBal, "Региональное законодательство Кабардино-Балкарии"},
            {ModuleIdVolgograd, "Региональное законодательство Волгоградской области"},

            {ModuleIdNormativArticles, "Авторские материалы Норматива"},
            {ModuleIdBuhonlineArticles, "Материалы Бухгалтерии Онлайн"},
            {ModuleIdZakupkiArticles, "Материалы Орион.Закупок"},
            {ModuleIdReviews, "Обзоры"},
            {ModuleIdFnsNews, "Новости ФНС"},
            {ModuleIdProvodki, "Проводки"},
            {ModuleIdNormativMethodics, "Методики от авторов из Ориона"},
            {ModuleIdBills, "Законопроекты"},
            {ModuleIdRostrud, "Вопросы и ответы Роструда"},
            {ModuleIdDumpWithoutSearch, "Разные документы без поиска"},
            {ModuleIdDump, "Разные документы"},
            {ModuleIdYugra, "Региональное законодательство ХМАО"},
            {ModuleIdAltai, "Региональное законодательство Алтайского края"},
            {ModuleIdTumen, "Региональное законодательство Тюменской области"},
            {ModuleIdYamal, "Региональное законодательство ЯНАО"},
            {ModuleIdHabarovsk, "Региональное законодательство Хабаровского края"},
            {ModuleIdMurmansk, "Региональное законодательство Мурманской области"},
            {ModuleIdVoronezh, "Региональное законодательство Воронежской области"},
            {ModuleIdKaliningrad, "Региональное законодательство Калининградской области"},
            {ModuleIdKemerovo, "Региональное законодательство Кемеровской области"},
            {ModuleIdPskov, "Региональное законодательство Псковской области"}
        };

        /// <summary>
        /// Recomputed as a lazy concatenation on every access. Enumerating it yields the public ids
        /// in listed order, then 999; if an id were ever added to both lists, it would appear
        /// twice.
        /// </summary>
        public static IEnumerable<int> PublicAndPrivateModules => publicModules.Concat(privateModules);

        /// <summary>
        /// Callers see the ids in this order through PublicModules and PublicAndPrivateModules; it
        /// differs from the order in moduleTitles and in the constant declarations.
        /// </summary>
        private static readonly IList<int> publicModules = new[]
        {
            ModuleIdRussia,
            ModuleIdLetters,
            ModuleIdArbitrage,

            ModuleIdBlank,
            ModuleIdDogovor,
            ModuleIdTipDogovor,
            ModuleIdAuditor,
            ModuleIdMainInfo,
            ModuleIdMetodika,

            ModuleIdMoscow,
            ModuleIdSverdlovsk,
            ModuleIdSPb,
            ModuleIdOmsk,
            ModuleIdPerm,
            ModuleIdPrimorye,
            ModuleIdMordovia,
            ModuleIdSahalin,
            ModuleIdTatarstan,
            ModuleIdIvanovo,
            ModuleIdIrkutsk,
            ModuleIdLipetsk,
            ModuleIdVologda,
            ModuleIdStavropol,
            ModuleIdNovosibirsk,
            ModuleIdKrasnodar,
            ModuleIdChelyabinsk,
            ModuleIdAmur,
            ModuleIdCrimea,
            ModuleIdBashkortostan,
            ModuleIdRostov,
            ModuleIdKarelia,
            ModuleIdKrasnoyarsk,
            ModuleIdNizhnyNovgorod,
            ModuleIdNovgorod,
            ModuleIdOrenburg,
            ModuleIdTomsk,
            ModuleIdKabarBal,
            ModuleIdVolgograd,
            ModuleIdKarachayCherkessia,

            ModuleIdNormativArticles,
            ModuleIdBuhonlineArticles,
            ModuleIdZakupkiArticles,
            ModuleIdReviews,
            ModuleIdFnsNews,
            ModuleIdProvodki,
            ModuleIdNormativMethodics,
            ModuleIdStaffingMetodics,
            ModuleIdMetodicsForProfi,
            ModuleIdBills,
            ModuleIdRostrud,
            ModuleIdDumpWithoutSearch,
            ModuleIdDump,

            ModuleIdYugra,
            ModuleIdAltai,
            ModuleIdTumen,
            ModuleIdYamal,
            ModuleIdHabarovsk,
            ModuleIdMurmansk,
            ModuleIdVoronezh,
            ModuleIdKaliningrad,
            ModuleIdKemerovo,
            ModuleIdPskov
        };

        /// <summary>
        /// Дополнительные модули, где документы публикуются вручную
        /// </summary>
        private static readonly IList<int> privateModules = new[]
        {
            ModuleIdReferentGreyDocumentUpdates
        };

        /// <summary>
        /// Returns the backing array itself, typed as IList&lt;int&gt;. Add and Remove throw
        /// NotSupportedException because arrays are fixed size, while assigning through the indexer
        /// changes the list for every caller.
        /// </summary>
        public static IList<int> PublicModules => publicModules;

        /// <summary>
        /// Shares its backing array with callers in the same way as PublicModules, over the
        /// one-element private array.
        /// </summary>
        public static IList<int> PrivateModules => privateModules;

        public static bool IsContractModule(int moduleId)
        {
            // True only for 45 and 92; for example, 46 returns false even though it is declared in
            // the same group.
            return moduleId == ModuleIdDogovor || moduleId == ModuleIdTipDogovor;
        }

        /// <summary>
        /// Вернуть человекопонятное имя по номеру модуля
        /// </summary>
        /// <param name="moduleId">Номер модуля</param>
        public static string FindModuleTitle(int moduleId)
        {
            // When the id is absent, TryGetValue leaves moduleName null, so ids such as 0 or 999
            // return null instead of throwing. ModuleIdMoscow (3) returns its regional legislation
            // title.
            moduleTitles.TryGetValue(moduleId, out var moduleName);
            return moduleName;
        }
    }
}
