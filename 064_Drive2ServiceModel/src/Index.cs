using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Представление индекса папки.
    /// </summary>
    public class Index
    {
        /// <summary>
        /// Создание объекта представления папки.
        /// </summary>
        /// <param name="name">Название индекса.</param>
        /// <param name="fields">Массив типов возвращаемых значений поля.</param>
        /// <param name="type">Тип запрашиваемого значения. </param>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> равен <c>null</c> или <see cref="string.Empty"/>
        /// <para/><paramref name="fields"/> равен <c>null</c>.
        /// </exception>
        public Index(string name, IReadOnlyList<string> fields, IndexType type)
        {
            // An empty name is rejected as well as null, both with ArgumentNullException.
            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException(nameof(name));
            Name = name;
            // Fields is required, but an empty list passes this check.
            Fields = fields ?? throw new ArgumentNullException(nameof(fields));
            Type = type;
        }

        /// <summary>
        /// Название индекса. 
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Список полей индекса.
        /// </summary>
        public IReadOnlyList<string> Fields { get; }

        /// <summary>
        /// Разделитель комплексного индекса.
        /// </summary>
        [CanBeNull]
        public string Delimiter { get; set; }

        /// <summary>
        /// Тип индекса:
        /// <para/><b>Complex</b> — комплексный индекс, который позволяет соединить поля в единое значение для последующей сортировки.
        /// <para/><b>OrderedList</b> — индекс типа «Список», который позволяет сортировать поля типа List.
        /// </summary>
        public IndexType Type { get; }
    }
}
