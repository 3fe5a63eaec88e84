using System;
using System.IO;
using Kontur.Binary;
using Vostok.Logging.Abstractions;

namespace Portal.DataModel.Permissions
{
    /// <summary>
    /// Permission record for one consumer and one resource: validity in ticks with day-rounded
    /// dates, state flags and a free-form Extend value.
    /// </summary>
    [Serializable]
    public class ServiceInfo
    {
        public ServiceInfo()
        {
        }

        public ServiceInfo(Guid consumerId, string resourceId, long begin, long end,
            ServiceInfoFlag flags, string extend)
        {
            ConsumerId = consumerId;
            ResourceId = resourceId;
            Begin = begin;
            Since = new DateTime(begin).Date;
            End = end;
            UpTo = new DateTime(end).Date;
            Flags = flags;
            Extend = extend ?? "";
            // For "4" the end date is left exclusive at midnight; every other resource is extended
            // so its last day is included.
            if ("4" == resourceId) return;
            // Skips year 9999, where adding a day to dates near DateTime.MaxValue would overflow.
            if (UpTo.Year < 9999)
            {
                UpTo = UpTo.AddDays(1);
            }
        }

        public ServiceInfo(Guid consumerId, Resource resource, long begin, long end,
            ServiceInfoFlag flags, string extend)
            : this(consumerId, resource.Mask, begin, end, flags, extend)
        {
        }

        /// <summary>
        /// Создает новый ServiceInfo из строки формата:
        ///     SERVICE\tBEGIN\tEND\tFLAGS\tEXTEND
        /// или
        ///     SERVICE\tBEGIN\tEND\tEXTEND
        /// в случае, если флаги не заданы,
        /// 
        /// и устанавливает ему идентификатор клиента
        /// </summary>
        /// <param name="consumerId">ID клиента</param>
        /// <param name="info">Строка, содержащая данные о доступе</param>
        /// <returns>Новый объект для хранения нформации о доступе</returns>
        public static ServiceInfo Parse(Guid consumerId, string info)
        {
            // Parse throws on bad format, so the consumer id is set only on success.
            ServiceInfo serviceInfo = Parse(info);
            serviceInfo.ConsumerId = consumerId;

            return serviceInfo;
        }

        /// <summary>
        /// Парсит строку, создавая объект, в случае успеха устанавливает ему идентификатор клиента
        /// </summary>
        /// <param name="consumerId">Идентификатор клиента</param>
        /// <param name="info">Строка, подлежащая парсингу</param>
        /// <param name="result">Ссылка на создаваемый объект</param>
        /// <returns>True - если парсинг удался</returns>
        public static bool TryParse(Guid consumerId, string info, out ServiceInfo result)
        {
            if (!TryParse(info, out result)) return false;

            result.ConsumerId = consumerId;
            return true;
        }


        /// <summary>
        /// Инициализация объекта доступа
        /// 
        /// Создает новый ServiceInfo из строки формата:
        /// SERVICE\tBEGIN\tEND\tFLAGS\tEXTEND
        /// или
        /// SERVICE\tBEGIN\tEND\tEXTEND
        /// в случае, если флаги не заданы,
        /// 
        /// или из строки формата:
        /// RESOURCE
        /// где тогда ServiceInfo возвращается с помеченным как удаленным
        /// </summary>
        /// <param name="info">Строка с данными для инициализации</param>
        /// <returns>ServiceInfo; при неверном формате строки выбрасывается исключение</returns>
        public static ServiceInfo Parse(string info)
        {
            var fields = info.Split('\t');
            if (fields.Length == 4 || fields.Length == 5)
            {
                var serviceId = fields[0];
                var beginDate = long.Parse(fields[1]);
                var endDate = long.Parse(fields[2]);
                // With four fields the flags default to 1 and the fourth field becomes Extend.
                var serviceInfoFlags = (ServiceInfoFlag)(fields.Length == 4 ? 1 : int.Parse(fields[3]));
                var extend = fields.Length == 5 ? fields[4] : fields[3];
                return new ServiceInfo(Guid.Empty, serviceId, beginDate, endDate, serviceInfoFlags,
                    extend);
            }
            
            if (fields.Length == 1)
            {
                // A lone identifier means deletion: the start is after the end and the Deleted
                // flag is set, so IsAllowed is always false.
                return new ServiceInfo(Guid.Empty, fields[0], DateTime.MaxValue.Ticks, DateTime.MinValue.Ticks,
                    ServiceInfoFlag.Deleted, "");
            }
                
            throw new ArgumentException("info has invalid format");
        }

        /// <summary>
        /// Попытка инициализации объекта доступа
        /// 
        /// Создает новый ServiceInfo из строки формата:
        /// SERVICE\tBEGIN\tEND\tFLAGS\tEXTEND
        /// или
        /// SERVICE\tBEGIN\tEND\tEXTEND
        /// в случае, если флаги не заданы,
        /// 
        /// или из строки формата:
        /// RESOURCE
        /// где тогда ServiceInfo возвращается с помеченным как удаленным
        /// </summary>
        /// <param name="info">Строка с данными для инициализации</param>
        /// <param name="result">В случае удачи ссылается на результат, в обратном случае null</param>
        /// <returns>True - в случае удачи</returns>
        public static bool TryParse(string info, out ServiceInfo result)
        {
            result = null;
            try
            {
                result = Parse(info);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Десериализация с потока
        /// </summary>
        /// <param name="stream">Поток, в котором содержится информация о доступе</param>
        /// <returns>Распакованный доступ (ServiceInfo)</returns>
        public static ServiceInfo Deserialize(Stream stream)
        {
            BinaryDeserializer deserializer = BinaryDeserializer.BeginRecord(stream);

            var consumerId = deserializer.ReadGuid();
            var resourceId = deserializer.ReadString();
            var begin = deserializer.ReadInt64();
            var end = deserializer.ReadInt64();
            var flags = (ServiceInfoFlag)deserializer.ReadInt32();
            // Fields must be read in the same order Serialize writes them.
            var dateExtend = deserializer.ReadString();

            // Checks that the record ends where expected; a mismatch throws before any object is
            // built.
            deserializer.VerifyRecord();

            return new ServiceInfo(consumerId, resourceId, begin, end, flags, dateExtend);
        }

        /// <summary>
        /// Безопасная десериализация объекта с потока с логгированием ошибок
        /// </summary>
        /// <param name="stream">Поток для десериализации</param>
        /// <param name="log">Лог для записи ошибок</param>
        /// <param name="result">Десериализованный объект. В случае ошибки устанавливается в null</param>
        /// <returns>True - в случае удачи</returns>
        public static bool TryDeserialize(Stream stream, ILog log, out ServiceInfo result)
        {
            try
            {
                result = Deserialize(stream);
                return true;
            }
            catch (Exception exception)
            {
                // The "{0}" placeholder gets no argument.
                log.Error(exception, "Cannot deserialize permission: {0}");
                result = null;
                return false;
            }
        }

        /// <summary>
        /// ID клиента
        /// </summary>
        public Guid ConsumerId { get; set; }
        /// <summary>
        /// ID разрешения (ID подсистемы)
        /// </summary>
        public string ResourceId { get; set; }
        /// <summary>
        /// Дата начала действия разрешения (в тиках)
        /// </summary>
        public long Begin { get; set; }
        /// <summary>
        /// Дата начала действия разрешения
        /// </summary>
        public DateTime Since { get; set; }
        /// <summary>
        /// Дата окончания действия разрешения (в тиках)
        /// </summary>
        public long End { get; set; }
        /// <summary>
        /// Дата окончания действия разрешения
        /// </summary>
        public DateTime UpTo { get; set; }
        /// <summary>
        /// Состояние разрешения
        /// </summary>
        public ServiceInfoFlag Flags { get; set; }
        /// <summary>
        /// Значение расширения разрешения
        /// </summary>
        public string Extend { get; set; }
        /// <summary>
        /// Проверяет включено ли разрешение
        /// </summary>
        public bool IsEnabled => (Flags & ServiceInfoFlag.Enabled) == ServiceInfoFlag.Enabled;
        /// <summary>
        /// Проверяет удалено ли разрешение
        /// </summary>
        public bool IsDeleted => (Flags & ServiceInfoFlag.Deleted) == ServiceInfoFlag.Deleted;

        /// <summary>
        /// Сериализация доступа в поток
        /// </summary>
        /// <param name="stream"></param>
        public void Serialize(Stream stream)
        {
            var serializer = BinarySerializer.BeginRecord(stream);

            // The field order sets the binary format; Deserialize reads it in the same order.
            serializer.Write(ConsumerId)
                .Write(ResourceId)
                .Write(Begin)
                .Write(End)
                .Write((int)Flags)
                .Write(Extend);

            serializer.FinalizeRecord();
        }

        /// <summary>
        /// Возвращает строку с информацией о разрешении в формате SERVICE\tBEGIN\tEND\tEXTEND
        /// </summary>
        /// <returns></returns>
        public string SerializeToPlainTextShort()
        {
            // The flags are not written, so a reader gets flags 1 regardless of the stored state.
            return $"{ResourceId}\t{Begin}\t{End}\t{Extend}\r\n";
        }

        /// <summary>
        /// Возвращает строку с информацией о разрешении в формате SERVICE\tBEGIN\tEND\tFLAGS\tEXTEND
        /// </summary>
        /// <returns></returns>
        public string SerializeToPlainTextFull()
        {
            return $"{ResourceId}\t{Begin}\t{End}\t{(int)Flags}\t{Extend}\r\n";
        }

        public bool IsAllowed()
        {
            // Both bounds are exclusive and compared in local time; the Since and UpTo set in the
            // constructor drive this, not Begin and End.
            return IsEnabled && !IsDeleted && Since < DateTime.Now && DateTime.Now < UpTo;
        }

        public override int GetHashCode()
        {
            // Equal objects always get equal hashes, and a null ResourceId or Extend throws here.
            return ConsumerId.GetHashCode() | ResourceId.GetHashCode() | Begin.GetHashCode() | End.GetHashCode() | Flags.GetHashCode() | Extend.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return (obj != null && obj is ServiceInfo) && Equals((ServiceInfo) obj);
        }

        /// <summary>
        /// Сравнивает разрешение с текущим по всем полям
        /// </summary>
        /// <param name="obj">Сравниваемый объект</param>
        /// <returns>True - если разрешения совпадают</returns>
        public bool Equals(ServiceInfo obj)
        {
            if (obj == null) return false;
            // Since and UpTo are not compared, since they are derived from Begin and End.
            return ConsumerId == obj.ConsumerId
                   && ResourceId == obj.ResourceId
                   && Begin == obj.Begin
                   && End == obj.End
                   && Flags == obj.Flags
                   && Extend == obj.Extend;
        }

        public override string ToString()
        {
            return $"ConsumerId: {ConsumerId}, ResourceId: {ResourceId}, Begin: {Since.ToString("d")} ({Begin}), End: {UpTo.ToString("d")} ({End}), Flags: {Flags}, Extend: {Extend}";
        }

        /// <summary>
        /// Сравнение объектов с помощью Equals()
        /// </summary>
        /// <param name="left">Объект слева</param>
        /// <param name="right">Объект справа</param>
        /// <returns>True - если объекты равны</returns>
        public static bool operator ==(ServiceInfo left, ServiceInfo right)
        {
            // Uses object.Equals, so null operands are handled without recursing into this
            // operator.
            return object.Equals(left, right);
        }

        /// <summary>
        /// Сравнение объектов с помощью Equals()
        /// </summary>
        /// <param name="left">Объект слева</param>
        /// <param name="right">Объект справа</param>
        /// <returns>True - если объекты не равны</returns>
        public static bool operator !=(ServiceInfo left, ServiceInfo right)
        {
            return !object.Equals(left, right);
        }        
    }    
}
