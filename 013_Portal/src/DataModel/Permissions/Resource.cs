using System;
using System.Linq;
using System.Text;

namespace Portal.DataModel.Permissions
{
    /// <summary>
    /// Mask для проверки доступа к разрешениям Пример: "1.1","1.*"
    /// </summary>
    public class Resource
    {
        /// <summary>
        /// Both null and empty give ArgumentNullException.
        /// </summary>
        public Resource(string mask)
        {
            if (string.IsNullOrEmpty(mask)) throw new ArgumentNullException("mask");
            Mask = mask;
            Parts = Mask.Split('.');
        }

        /// <summary>
        /// Mask ресурса (номер подсистемы). Если маска null или string.Empty, выбрасывается ArgumentNullException
        /// </summary>
        public string Mask { get; }
        /// <summary>
        /// Массив, состоящий из составных частей маски
        /// </summary>
        public string[] Parts { get; }
        /// <summary>
        /// Проверка соответствия ресурса и маски (по параметрам: уровень вложенности маски, каждый сегмент пути маски)
        /// </summary>
        /// <param name="compareTo">Строка для сравнения с маской</param>
        /// <returns>В случае успешного выполнения возвращает true</returns>
        public bool IsMatch(string compareTo)
        {
            if (compareTo == null) return false;
            var comparingParts = compareTo.Split('.');
            if (comparingParts.Length != Parts.Length) return false;
            // Masks match only at the same depth: "1.*" matches "1.5" but not "1" or "1.5.2"; "*"
            // matches any single segment.
            return !Parts.Where((t, i) => t != "*" && t != comparingParts[i]).Any();
        }
        /// <summary>
        /// Проверка соответствия ресурса и маски
        /// </summary>
        /// <param name="resource">Ресурс для сравнения</param>
        /// <returns></returns>
        public bool IsMatch(Resource resource)
        {
            if (resource == null) return false;
            return IsMatch(resource.Mask);
        }

        public bool Equals(Resource obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return Equals(obj.Mask, Mask);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type check, so a subclass instance is never equal to a Resource.
            if (obj.GetType() != typeof(Resource)) return false;
            return Equals((Resource)obj);
        }

        public override int GetHashCode()
        {
            return Mask != null ? Mask.GetHashCode() : 0;
        }

        public override string ToString()
        {
            return Mask;
        }

        /// <summary>
        /// Склеивание ресурсов по принципу: к полному сравниваемому ресурсу прибавляется ресурс с маской
        /// Пример: резульат "1.1" | "1.*" = "1.1"
        /// </summary>
        /// <param name="A">Ресурс, который будет добавлен к завершенной маске</param>
        /// <param name="B">Ресурс с маской</param>
        /// <returns>Возвращает ресурс, результат операции сложения ресурса и маски</returns>
        public static Resource operator |(Resource A, Resource B)
        {
            // Merges segment by segment; a "*" takes the other side's segment, and a clash of two
            // concrete segments gives null. Example: "1.*" | "1.2.3" gives "1.2.3".
            if (A == null || B == null) return null;
            var resultMask = new StringBuilder();
            for (var i = 0; i < Math.Max(A.Parts.Length, B.Parts.Length); i++)
            {
                if (i >= A.Parts.Length)
                    return new Resource(resultMask.Append(".").Append(string.Join(".", B.Parts, i, B.Parts.Length - i)).ToString());
                if (i >= B.Parts.Length)
                    return new Resource(resultMask.Append(".").Append(string.Join(".", A.Parts, i, A.Parts.Length - i)).ToString());
                if (A.Parts[i] == "*") resultMask.Append(i == 0 ? "" : ".").Append(B.Parts[i]);
                else if (B.Parts[i] == "*" || A.Parts[i] == B.Parts[i])
                    resultMask.Append(i == 0 ? "" : ".").Append(A.Parts[i]);
                else return null;
            }
            return new Resource(resultMask.ToString());
        }
    }
}
