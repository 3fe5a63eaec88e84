using System.Buffers;
using System.Runtime.CompilerServices;

namespace Backyard.Extensions.Enumerators;

/// <summary>
/// Энумератор, обеспечивающий высокопроизводительный обход всех комбинаций с повторениями (multiset).
/// </summary>
/// <typeparam name="T">Тип элементов исходной коллекции.</typeparam>
public ref struct CombinationsWithReplacementEnumerator<T> : IDisposable
{
	private readonly ReadOnlySpan<T> _source;          // Исходная последовательность
	private readonly Span<T> _resultBuffer;            // Выходной буфер
	private readonly int[]? _indicesBufferFromPool;    // Аренда индексов из ArrayPool
	private readonly T[]? _resultBufferFromPool;       // Аренда результата из ArrayPool
	private readonly bool _isSourceEmptyWithPositiveR;  // Флаг пустой коллекции с r > 0

	private CombinationWithReplacementIndicesEnumerator _indexEnumerator;

	/// <summary>
	/// Инициализирует структуру энумератора комбинаций с повторениями.
	/// </summary>
	/// <param name="source">Исходный Span.</param>
	/// <param name="r">Длина комбинации.</param>
	internal CombinationsWithReplacementEnumerator(ReadOnlySpan<T> source, int r)
	{
		ArgumentOutOfRangeException.ThrowIfNegative(r);

		// An empty source with r above zero has no multisets, while r of zero still yields one
		// empty result below.
		if (r > 0 && source.IsEmpty)
		{
			_isSourceEmptyWithPositiveR = true;
			return;
		}

		_source = source;

		if (r is 0)
		{
			_resultBuffer = [];
			_indexEnumerator = new(default, source.Length);
			return;
		}

		_indicesBufferFromPool = ArrayPool<int>.Shared.Rent(r);
		_resultBufferFromPool = ArrayPool<T>.Shared.Rent(r);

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
		if (_isSourceEmptyWithPositiveR || !_indexEnumerator.MoveNext())
		{
			return false;
		}

		var indices = _indexEnumerator.Current;
		for (int i = 0; i < indices.Length; i++)
		{
			// The buffer is shared between steps, so the span from Current is only valid until the
			// next MoveNext.
			_resultBuffer[i] = _source[indices[i]];
		}

		return true;
	}

	/// <summary>
	/// Возвращает текущий экземпляр энумератора для поддержки pattern-matching оператора <c>foreach</c>.
	/// </summary>
	public readonly CombinationsWithReplacementEnumerator<T> GetEnumerator() => this;

	/// <summary>
	/// Освобождает арендованные буферы.
	/// </summary>
	public readonly void Dispose()
	{
		if (_indicesBufferFromPool != null)
		{
			ArrayPool<int>.Shared.Return(_indicesBufferFromPool);
		}

		if (_resultBufferFromPool != null)
		{
			// Reference-containing buffers are cleared on return so the pool does not keep element
			// objects reachable.
			ArrayPool<T>.Shared.Return(_resultBufferFromPool, RuntimeHelpers.IsReferenceOrContainsReferences<T>());
		}
	}
}

/// <summary>
/// Вспомогательный ref struct для генерации индексов комбинаций с повторениями.
/// </summary>
internal ref struct CombinationWithReplacementIndicesEnumerator
{
	private readonly Span<int> _indices;      // Буфер индексов [0, 0, ..., 0]
	private readonly int _n;                  // Ограничение N
	private bool _started;

	internal CombinationWithReplacementIndicesEnumerator(Span<int> indices, int n)
	{
		_indices = indices;
		_n = n;
		_started = false;

		// Индексы по умолчанию инициализированы нулями (первое сочетание)
		_indices.Clear();
	}

	public readonly ReadOnlySpan<int> Current => _indices;

	public bool MoveNext()
	{
		if (!_started)
		{
			_started = true;
			// The all-zero start is valid if r is zero or the source has any element.
			return _indices.Length is 0 || _n > 0;
		}

		int r = _indices.Length;
		if (r == 0)
		{
			// With r of zero the single empty combination was already produced on the first call.
			return false;
		}

		int i = r - 1;
		// Slots already at n-1 cannot grow; for n=3, r=2 the order runs
		// [0,0],[0,1],[0,2],[1,1],[1,2],[2,2].
		while (i >= 0 && _indices[i] == _n - 1)
		{
			i--;
		}

		if (i < 0)
		{
			return false;
		}

		_indices[i]++;
		for (int j = i + 1; j < r; j++)
		{
			// Copying the new value into the tail keeps indices non-decreasing, so each multiset
			// appears once.
			_indices[j] = _indices[i];
		}

		return true;
	}

	/// <summary>
	/// Возвращает текущий экземпляр энумератора для поддержки pattern-matching оператора <c>foreach</c>.
	/// </summary>
	public readonly CombinationWithReplacementIndicesEnumerator GetEnumerator() => this;
}
