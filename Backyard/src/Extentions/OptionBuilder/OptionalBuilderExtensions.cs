/*
 * Turns on startup validation for an options type by forwarding to the standard
 * OptionsBuilder.ValidateOnStart, and returns the same builder so calls can be chained.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Backyard.Extentions.OptionBuilder;

/// <summary>
/// Расширения для построителя опций
/// </summary>
[Obsolete("Стоит использовать стандартные методы валидации настроек. Будет убрано в v4")]
public static class OptionalBuilderExtensions
{
	/// <summary>
	/// Включает валидацию настроек при запуске приложения
	/// </summary>
	[Obsolete("Стоит использовать стандартный ValidateOnStart. Будет убрано в v4")]
	public static OptionsBuilder<TOptions> ValidateOnBackyardStart<TOptions>(
		this OptionsBuilder<TOptions> optionsBuilder)
		where TOptions : class
	{
		// Validation registered on this builder then runs when the host starts, rather than on
		// first access to the options.
		return optionsBuilder.ValidateOnStart();
	}
}
