namespace Portal.DataModel.Permissions
{
    /// <summary>
    /// Реализация IPermissionId
    /// </summary>
    public class PermissionId : IPermissionId
    {
        /// <summary>
        /// ID для доступа к подсистеме 1.0: Сдача ДК в ФНС
        /// </summary>
        public string DCWithFNS()
        {
            return "1";
        }

        /// <summary>
        /// ID для доступа к одному из наборов бланков:
        /// 1.1.*: КОПФ и приложения к 2-НДФЛ
        /// </summary>
        public string Kopf_2ndfl()
        {
            return "1.1";
        }

        /// <summary>
        /// ID для доступа к одному их наборов бланков:
        /// 1.101: Специальные налоговые режимы, порядок работы с которыми изменяет контроллер
        /// </summary>
        public string SpecialTaxModesPacket()
        {
            return "1.101";
        }

        /// <summary>
        /// ID для доступа к одному их наборов бланков:
        /// 1.102: Индивидуальный предприниматель, порядок работы с которым изменяет контроллер
        /// </summary>
        public string IndividualEntrepreneurPacket()
        {
            return "1.102";
        }

        /// <summary>
        /// ID для доступа к одному их наборов бланков:
        /// 1.103: Работа с общими налогами, порядок работы с которыми изменяет контроллер
        /// </summary>
        public string CommonTaxesPacket()
        {
            return "1.103";
        }

        /// <summary>
        /// ID для доступа к одному их наборов бланков:
        /// 1.106: Бухгалтерская отчетность, порядок работы с которой изменяет контроллер
        /// </summary>
        public string AccountingReportsPacket()
        {
            return "1.106";
        }

        /// <summary>
        /// ID для доступа к одному их наборов бланков:
        /// 1.107: Дополнительные бланки, порядок работы с которыми изменяет контроллер
        /// </summary>
        public string ExtraFormsPacket()
        {
            return "1.107";
        }

        /// <summary>
        /// ID для доступа к одному их наборов бланков:
        /// 1.109: Индивидуальный предприниматель, выплачивающий заработную плату
        /// </summary>
        public string IndividualEntrepreneurEmployerPacket()
        {
            return "1.109";
        }

        /// <summary>
        /// ID для доступа к подсистеме 1.2: Сдача УДК в ФНС
        /// </summary>
        public string UDCWithFNS()
        {
            return "1.2";
        }

        /// <summary>
        /// ID для доступа к подсистеме 2: Сдача УДК по другому ведомству: ФСРАР, ФТС, Ростехнадзор, ИНО и т.д.
        /// </summary>
        public string UDCWithOthers()
        {
            return "2";
        }

        /// <summary>
        /// ID для доступа к подсистеме 3: Работа с ИОННом
        /// </summary>
        public string ION()
        {
            return "3";
        }

        /// <summary>
        /// Возможность сдачи нулевых отчетов
        /// </summary>
        public string ZeroReports()
        {
            return "4";
        }

        /// <summary>
        /// ID для доступа к подсистеме 5: Сдача ДК в МВД
        /// </summary>
        public string DCWithMVD()
        {
            return "5";
        }

        /// <summary>
        /// ID для доступа к подсистеме 6: Сдача ДК в Росстат
        /// </summary>
        public string DCWithStatistic()
        {
            return "6";
        }

        /// <summary>
        /// ID для доступа к подсистеме 6.1: Сдача УДК в Росстат
        /// </summary>
        public string UDCWithStatistic()
        {
            return "6.1";
        }

        /// <summary>
        /// ID для доступа к подсистеме 7: Интернет-бухгалтерия и расчет зарплаты
        /// </summary>
        public string MasTariff()
        {
            return "7";
        }
        
        /// <summary>
        /// ID для доступа к подсистеме 7.7: Хозяйственные операция и Экстерн
        /// </summary>
        public string MasTariffMaximal()
        {
            return "7.7";
        }

        /// <summary>
        /// ID для доступа к подсистеме 7.16: Ознакомительный тариф
        /// </summary>
        public string MasTariffTestDrive()
        {
            return "7.16";
        }

        /// <summary>
        /// ID для доступа к БК: Расчет зарплаты.
        /// </summary>
        public string BKSalary()
        {
            return "7.19";
        }

        /// <summary>
        /// ID для доступа к БК: Хозяйственные операции
        /// </summary>
        public string BKOptimal()
        {
            return "7.21";
        }

        /// <summary>
        /// Returns the salary, "7.20" and operations identifiers in that order; all three are also
        /// taken only from the subscriber level in PermissionSet.
        /// </summary>
        public System.Collections.Generic.List<string> BKIntegrationWithKE()
        {
            return new System.Collections.Generic.List<string> { BKSalary(), "7.20", BKOptimal() };
        }

        /// <summary>
        /// ID для доступа к УОР: Расчет зарплаты.
        /// </summary>
        public System.Collections.Generic.List<string> UorSalary()
        {
            // Access to this pair means both "7.22" and "7.19"; callers must check each
            // identifier, the list does not combine them.
            return new System.Collections.Generic.List<string> { Uor(), BKSalary() };
        }

        /// <summary>
        /// ID для доступа к УОР: Хозяйственные операции
        /// </summary>
        public System.Collections.Generic.List<string> UorOptimal()
        {
            return new System.Collections.Generic.List<string> { Uor(), BKOptimal() };
        }

        /// <summary>
        /// ID для доступа к услуге Модификатор хозяйственной операции.
        /// </summary>
        public System.Collections.Generic.List<string> ModifierKeForOb()
        {
            // "7.21.1" is a child of "7.21", so HasPermission on it also requires "7.21" to be
            // allowed.
            return new System.Collections.Generic.List<string> { BKOptimal(), "7.21.1" };
        }

        /// <summary>
        /// ID для доступа к услуге УОР
        /// </summary>
        public string Uor()
        {
            return "7.22";
        }

        /// <summary>
        /// Возможность создавать дополнительные организации
        /// </summary>
        public string RegSubOrgs()
        {
            return "8";
        }

        /// <summary>
        /// Not a flag but a limit: its Extend holds the number of extra organisations, read by
        /// PermissionSet.MaxSubOrgsCount.
        /// </summary>
        public string MaxSubOrgsCount()
        {
            return "8.1";
        }

        /// <summary>
        /// Child of "8", so it is only granted while "8" itself is allowed.
        /// </summary>
        public string RegSubOrgsByUser()
        {
            return "8.2";
        }

        /// <summary>
        /// ID для доступа к подсистеме 10: Сдача ДК в ПФР
        /// </summary>
        public string DCWithPFR()
        {
            return "10";
        }

        /// <summary>
        /// ID для доступа к подсистеме 10.1: Сдача ДК в ПФР (Расчет РВ-3)
        /// </summary>
        public string DCWithPFRF3()
        {
            return "10.1";
        }

        // ID для доступа к подсистеме 10.2: Сдача ДК в ПФР (Расчет платежного поручения) - устарело
        public string DCWithPFRPS()
        {
            // Still returned so stored records with this identifier keep resolving.
            return "10.2";
        }

        /// <summary>
        /// ID для доступа к подсистеме 10.3: Сдача УДК в ПФР
        /// </summary>
        public string UDCWithPFR()
        {
            return "10.3";
        }

        /// <summary>
        /// ID для доступа к Личному кабинету абонента
        /// </summary>
        public string WebAccess()
        {
            return "11";
        }

        /// <summary>
        /// ID для доступа к набору форм №Р-ЮЛ СПИСОК: Заявление о государственной регистрации юридического лица; Дополнительные сведения; Сведения об уставном капитале; Продолжение сведений об учредителях
        /// </summary>
        public string Egrul()
        {
            return "13";
        }

        /// <summary>
        /// Модуль "Светофор ФСС"
        /// </summary>
        public string FocusTrafficLight()
        {
            return "13.5";
        }

        /// <summary>
        /// ID для доступа к подсистеме 14: Сдача ДК в ФСТ
        /// </summary>
        public string DCWithFST()
        {
            return "14";
        }

        /// <summary>
        /// ID для доступа к подсистеме 15: Заполнение ДК Алкоголь
        /// </summary>
        public string DCWithAlcho()
        {
            return "15";
        }

        /// <summary>
        /// ID для доступа к подсистеме 17: Заполнение УДК Автомобильные шины
        /// </summary>
        public string UDCWithRTN()
        {
            return "17";
        }

        /// <summary>
        /// Услуга ИоС: доступное к сверке количество ИНН
        /// </summary>
        public string AlcoReviseNumberOfInns()
        {
            return "18.1";
        }

        /// <summary>
        /// Услуга ИоС: доступ к сверке рапортов
        /// </summary>
        public string AlcoReviseForms()
        {
            return "18.2";
        }

        /// <summary>
        /// ID для доступа к подсистеме 19: Услуги интеграции с ИОС
        /// </summary>
        public string DCWithRar()
        {
            return "19";
        }

        /// <summary>
        /// Услуга ИоС: доступное количество точек торговли для предоставления сотового телефона
        /// </summary>
        public string AlcoOrgCellNumber()
        {
            return "19.1";
        }

        /// <summary>
        /// Услуга ИоС: публикация Пушера на адрес
        /// </summary>
        public string AlcoPusher()
        {
            return "19.2";
        }

        /// <summary>
        /// Услуга ИоС: подписание рапортов
        /// </summary>
        public string AlcoSign()
        {
            return "19.3";
        }

        /// <summary>
        /// Услуга ИоС: загрузка рапортов
        /// </summary>
        public string AlcoLoad()
        {
            return "19.4";
        }

        /// <summary>
        /// Услуга ИоС: техническая поддержка компаний - участников
        /// </summary>
        public string AlcoSupport()
        {
            return "19.5";
        }

        /// <summary>
        /// ID для доступа к услуге УДК с Экономикой
        /// </summary>
        public string UDCWithEC()
        {
            return "20";
        }

        /// <summary>
        /// ID, если необходим доступ к опциям для юрлиц
        /// </summary>
        public string Firm()
        {
            return "23";
        }

        /// <summary>
        /// ID для доступа к редактированию рекваизитов "обо мне"
        /// </summary>
        public string Kopf()
        {
            return "32";
        }

        /// <summary>
        /// ID для доступа к интеграции с внешней БД.
        /// </summary>
        public string Kopf_ExternIntegration()
        {
            return "32.2";
        }

        /// <summary>
        /// ID для доступа к подсистеме Эксперт
        /// </summary>
        public System.Collections.Generic.List<string> Expert()
        {
            return new System.Collections.Generic.List<string>
            {
                "43",   // Абонент: Эксперт MAS-Exp
                "43.1", // Пользователь: Эксперт
                "43.2", // Пользователь: Экономист
                "43.3", // Пользователь: Бухгалтер
                "43.4", // Пользователь: Директор
                "43.5", // Пользователь: Менеджер
                "43.6", // Пользователь: Кадровик
                "43.7"  // Пользователь: Эксперт Абонент в БД которого отсутствует код пользователя
            };
        }

        /// <summary>
        /// ID услуги Редактирование формы РПН Алкоголь
        /// </summary>
        public string RpnEditForm()
        {
            return "46";
        }

        /// <summary>
        /// ID услуги доступное количество организаций которые могут предоставлять отчётность по рапорту Алкоголь
        /// </summary>
        public string RpnOrgCountReporting()
        {
            return "46.1";
        }

        /// <summary>
        /// ID для доступа к подсистеме 60: Шифрование ДК для администратора
        /// </summary>
        public string EncryptDCsForAdmin()
        {
            return "60";
        }

        /// <summary>
        /// ID для доступа к переключению сертификатов
        /// </summary>
        public string AllowChooseCertificatesForOrgs()
        {
            return "61";
        }

        /// <summary>
        /// ID для доступа к работе с другими структурными подразделениями с последующей консолидацией - базовая функциональность
        /// </summary>
        public string ConnectorCorp()
        {
            return "64";
        }

        /// <summary>
        /// ID демо-доступа к Экстерну
        /// </summary>
        public string ExternDemoAccess()
        {
            return "65";
        }

        /// <summary>
        /// Уведомление пользователя программы об изменении важной информации в Личном кабинете
        /// </summary>
        public string ImportantSms()
        {
            return "66.1";
        }

        /// <summary>
        /// Полезные уведомления пользователю программы
        /// </summary>
        public string HelpfulSms()
        {
            return "66.2";
        }

        /// <summary>
        /// ID, если подключен тариф "Обычный"
        /// </summary>
        public string ObTariff()
        {
            return "67";
        }

        /// <summary>
        /// ID, если подключен тариф "Обычный" со сроком доступа 1 месяц
        /// </summary>
        public string ObTariffTestDrive()
        {
            return "67.6";
        }

        /// <summary>
        /// ID, если подключен аккаунт для автоматизации работы нашей СТВ
        /// </summary>
        public string Autoion()
        {
            return "68";
        }

        /// <summary>
        /// ID, если подключен аккаунт для личного кабинета
        /// </summary>
        public string ClientCabinet()
        {
            return "69";
        }

        /// <summary>
        /// ID, если пользователю (!!! в данном случае хотя-бы одному сотруднику организации - костыл такой) необходим доступ к полному списку организаций
        /// </summary>
        public string DemandTable()
        {
            return "71";
        }

        /// <summary>
        /// ID, указывающий сколько пользователей входит в тариф
        /// </summary>
        public string AvailableUsers()
        {
            return "80.1";
        }

        /// <summary>
        /// ID, указывающий сколько дополнительные пользователей входят в тариф
        /// </summary>
        public string AdditionalUsers()
        {
            return "80.2";
        }

        /// <summary>
        /// ID абонента - для указания, что он подключен к Личному кабинету
        /// </summary>
        public string ClientCabinetClientWithKeAccessCount()
        {
            return "99";
        }

        /// <summary>
        /// ID набора - ПКД Тариф
        /// </summary>
        public string PkdTariff() { return "100"; }

        /// <summary>
        /// ID для доступа к подсистеме 100.1: Персональный подсчет документов (Лайт)
        /// </summary>
        public string PkdTariffLite() { return "100.1"; }

        /// <summary>
        /// ID для доступа к подсистеме 100.2: Персональный подсчет документов (Базовый)
        /// </summary>
        public string PkdTariffBase() { return "100.2"; }

        /// <summary>
        /// ID для доступа к подсистеме 100.3: Персональный подсчет документов (Плюс)
        /// </summary>
        public string PkdTariffPlus() { return "100.3"; }

        /// <summary>
        /// ID для доступа к подсистеме 100.4: Персональный подсчет документов (Старый)
        /// </summary>
        public string PkdTariffOld() { return "100.4"; }

        /// <summary>
        /// ID для доступа к подсистеме 100.5: Персональный подсчет документов (Старый) с пополнением
        /// </summary>
        public string PkdTariffOldAndFunds() { return "100.5"; }

        /// <summary>
        /// ID для доступа к подсистеме 100.6: Персональный подсчет документов (Премиум)
        /// </summary>
        public string PkdTariffPremium() { return "100.6"; }

        /// <summary>
        /// ID для доступа к услуге отправки транзакции о расходе из Старого пакета
        /// </summary>
        public string PkdTariffOldTransactionSending() { return "100.7"; }

        /// <summary>
        /// ID для доступа к подсистеме: Планировщик
        /// </summary>
        public string Planner() { return "201.1"; }

        /// <summary>
        /// ID для доступа к услуге отложенной подачи документации для ЕГАИС
        /// </summary>
        public string DeferredSendingReports() { return "450"; }

        /// <summary>
        /// ID абонента - для подключения AutoION и дополнительных открытий
        /// </summary>
        public string WorkspaceAbonent() { return "900"; }

        /// <summary>
        /// ID набора форм в формате 1.{packNumber}
        /// </summary>
        public string FormPack(int packNumber)
        {
            // Example: FormPack(101) gives "1.101"; GetAllowedFormPacks returns the part after
            // "1." only for numbers of 100 and above.
            return string.Format("1.{0}", packNumber);
        }
    }
}
