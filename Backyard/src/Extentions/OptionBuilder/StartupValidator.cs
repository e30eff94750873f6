/*
 * Runs every validator stored in the options dictionary and reports the options failures together
 * after the loop. Validators are parameterless actions keyed by options type and name. Only
 * OptionsValidationException is collected; any other exception leaves the loop at once and skips
 * the remaining validators. One collected failure is rethrown as itself, several are thrown as one
 * AggregateException, and none means the method returns normally.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using Microsoft.Extensions.Options;

namespace Backyard.Extentions.OptionBuilder
{
    internal sealed class StartupValidator : IStartupValidator
    {
        private readonly StartupValidatorOptions _validatorOptions;
        public StartupValidator(IOptions<StartupValidatorOptions> options)
            => _validatorOptions = options.Value;

        public void Validate()
        {
            // Stays null until a validator fails, so a run with no failures allocates no list.
            List<Exception> exceptions = null;
            foreach (var validator in _validatorOptions.Validators.Values)
            {
                try
                {
                    validator();
                }
                catch (OptionsValidationException ex)
                {
                    exceptions ??= new List<Exception>();
                    exceptions.Add(ex);
                }
            }

            if (exceptions is {Count: 1})
            {
                // Rethrows the single failure with its original stack trace, so callers see the
                // validator's own exception rather than a wrapper.
                ExceptionDispatchInfo.Capture(exceptions[0]).Throw();
            }

            if (exceptions is {Count: > 1})
            {
                throw new AggregateException(exceptions);
            }
        }
    }
    
    internal class StartupValidatorOptions
    {
        /// <summary>
        /// The key allows one validator per options type and name pair.
        /// </summary>
        public Dictionary<(Type type, string name), Action> Validators { get; } = new ();
    }
}
