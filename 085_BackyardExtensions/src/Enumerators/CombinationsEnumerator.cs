using System.Buffers;
using System.Runtime.CompilerServices;

namespace Backyard.Extensions.Enumerators;

/// <summary>
/// Энумератор для генерации всех комбинаций без повторений (r-элементные подмножества без учета порядка).
/// Работает с Span&lt;T&gt; для нулевых аллокаций в управляемой куче.
/// </summary>
/// <typeparam name="T">Тип элементов в исходной последовательности.</typeparam>
public ref struct CombinationsEnumerator<T> : IDisposable
{
	private readonly ReadOnlySpan<T> _source;          // Исходный набор данных
	private readonly Span<T> _resultBuffer;            // Буфер для формирования текущей структуры выхода

	// Пул для кеширования индексов и результирующих массивов
	private readonly int[]? _indicesBufferFromPool;
	private readonly T[]? _resultBufferFromPool;
	private readonly bool _isRIsGreaterThenN;

	private CombinationIndicesEnumerator _indexEnumerator;

	/// <summary>
	/// Инициализирует структуру энумератора.
	/// </summary>
	/// <param name="source">Исходный Span данных.</param>
	/// <param name="r">Требуемая длина итоговых комбинаций.</param>
	internal CombinationsEnumerator(ReadOnlySpan<T> source, int r)
	{
		ArgumentOutOfRangeException.ThrowIfNegative(r);

		if (r > source.Length)
		{
			// Early return leaves the index enumerator default, so MoveNext must check this flag
			// before touching it.
			_isRIsGreaterThenN = true;
			return;
		}

		_source = source;

		if (r is 0)
		{
			// r of zero yields exactly one empty combination, with no pool rental and nothing to
			// return in Dispose.
			_resultBuffer = [];
			_indexEnumerator = new(default, source.Length);
			return;
		}

		// Rented arrays may be longer than r, so every use below slices to exactly r elements.
		_indicesBufferFromPool = ArrayPool<int>.Shared.Rent(r);
		_resultBufferFromPool = ArrayPool<T>.Shared.Rent(r);

		// Current slices by the index span length, so only the first r slots of the rented array
		// are ever exposed.
		_resultBuffer = _resultBufferFromPool.AsSpan(0, r);

		_indexEnumerator = new(_indicesBufferFromPool.AsSpan(0, r), source.Length);
	}

	/// <summary>
	/// Возвращает текущую комбинацию в виде доступного только для чтения Span.
	/// </summary>
	public readonly ReadOnlySpan<T> Current => _resultBuffer[.._indexEnumerator.Current.Length];

	/// <summary>
	/// Переходит к следующей допустимой комбинации.
	/// </summary>
	/// <returns>True, если следующая комбинация успешно сформирована.</returns>
	public bool MoveNext()
	{
		if (_isRIsGreaterThenN || !_indexEnumerator.MoveNext())
		{
			return false;
		}

		var indices = _indexEnumerator.Current;
		for (int i = 0; i < indices.Length; i++)
		{
			// The result buffer is reused, so the span from Current is overwritten on the next
			// MoveNext and must be copied if kept.
			_resultBuffer[i] = _source[indices[i]];
		}

		return true;
	}

	/// <summary>
	/// Возвращает текущий экземпляр энумератора для поддержки pattern-matching оператора <c>foreach</c>.
	/// </summary>
	public readonly CombinationsEnumerator<T> GetEnumerator() => this;

	/// <summary>
	/// Возвращает арендованные из пула буферы в системный пул общего назначения.
	/// </summary>
	public readonly void Dispose()
	{
		if (_indicesBufferFromPool != null)
		{
			ArrayPool<int>.Shared.Return(_indicesBufferFromPool);
		}

		if (_resultBufferFromPool != null)
		{
			// Clearing is only needed when T holds references, so the pool does not keep objects
			// alive; plain value types skip the cost.
			ArrayPool<T>.Shared.Return(_resultBufferFromPool, RuntimeHelpers.IsReferenceOrContainsReferences<T>());
		}
	}
}

/// <summary>
/// Внутренний ref struct для бесступенчатой (zero-allocation) генерации массивов индексов комбинаций.
/// </summary>
internal ref struct CombinationIndicesEnumerator
{
	private readonly Span<int> _indices;      // Буфер в пуле, содержащий текущий массив индексов
	private readonly int _n;                  // Общее количество элементов в исходной последовательности
	private bool _started;                    // Флаг первого шага

	/// <summary>
	/// Инициализирует генератор индексов.
	/// </summary>
	/// <param name="indices">Буфер для хранения текущих индексов.</param>
	/// <param name="n">Размер набора источника данных.</param>
	internal CombinationIndicesEnumerator(Span<int> indices, int n)
	{
		_indices = indices;
		_n = n;
		_started = false;

		// Инициализация базового промежутка: [0, 1, 2, ...]
		MemoryExtensions.FillSequence(_indices, 0, 1);
	}

	public readonly ReadOnlySpan<int> Current => _indices;

	public bool MoveNext()
	{
		if (!_started)
		{
			_started = true;
			// The first combination is [0..r-1]; it exists only if r is at most n, e.g. r=0 always
			// yields one empty result.
			return _indices.Length <= _n;
		}

		int r = _indices.Length;
		int i = r - 1;

		// Поиск элемента, который можно инкрементировать (смещение окна комбинаций)
		while (i >= 0 && _indices[i] == i + _n - r)
		{
			i--;
		}

		if (i < 0)
		{
			return false;
		}

		// Инкремент и обновление "хвоста" (каскадный сдвиг)
		_indices[i]++;
		for (int j = i + 1; j < r; j++)
		{
			// The tail restarts as consecutive values after the incremented slot, e.g. [0,3,4]
			// with n=5 becomes [1,2,3].
			_indices[j] = _indices[j - 1] + 1;
		}

		return true;
	}

	/// <summary>
	/// Возвращает текущий экземпляр энумератора для поддержки pattern-matching оператора <c>foreach</c>.
	/// </summary>
	public readonly CombinationIndicesEnumerator GetEnumerator() => this;
}
