// Stand-in for the Portable.Licensing package, which no registry here serves: the validation chain that
// LicensingHelper builds (license.Validate().IsLicensedTo(..).And().ExpirationDate().And().Signature(..)
// .AssertValidLicense()). Each step is checked in turn and every failed step is reported. Signature() always
// fails: the stand-in cannot check a signature, so it never lets a licence pass.
using System;
using System.Collections.Generic;

namespace Portable.Licensing.Validation
{
    public interface IValidationFailure
    {
        string Message { get; set; }

        string HowToResolve { get; set; }
    }

    public class GeneralValidationFailure : IValidationFailure
    {
        public string Message { get; set; }

        public string HowToResolve { get; set; }
    }

    /// <summary>A chain waiting for its next step.</summary>
    public interface IStartValidationChain
    {
        IValidationChain AssertThat(Predicate<License> predicate, IValidationFailure failure);
    }

    /// <summary>A chain that has a step: add another or run them.</summary>
    public interface IValidationChain
    {
        IStartValidationChain And();

        IEnumerable<IValidationFailure> AssertValidLicense();
    }

    internal class ValidationChainBuilder : IStartValidationChain, IValidationChain
    {
        private readonly License _license;
        private readonly List<Tuple<Predicate<License>, IValidationFailure>> _steps = new List<Tuple<Predicate<License>, IValidationFailure>>();

        internal ValidationChainBuilder(License license)
        {
            _license = license;
        }

        public IValidationChain AssertThat(Predicate<License> predicate, IValidationFailure failure)
        {
            _steps.Add(Tuple.Create(predicate, failure));
            return this;
        }

        public IStartValidationChain And()
        {
            return this;
        }

        public IEnumerable<IValidationFailure> AssertValidLicense()
        {
            foreach (var step in _steps)
            {
                if (!step.Item1(_license))
                    yield return step.Item2;
            }
        }
    }

    public static class LicenseValidationExtensions
    {
        public static IValidationChain ExpirationDate(this IStartValidationChain validationChain)
        {
            return validationChain.AssertThat(
                license => license.Expiration > DateTime.Now,
                new GeneralValidationFailure
                {
                    Message = "Licensing for this product has expired!",
                    HowToResolve = "Your license is expired. Please contact your distributor/vendor to renew the license."
                });
        }

        /// <summary>
        /// Would check the licence's signature against the public key. The stand-in cannot, so this step
        /// always fails.
        /// </summary>
        public static IValidationChain Signature(this IStartValidationChain validationChain, string publicKey)
        {
            return validationChain.AssertThat(
                license => false,
                new GeneralValidationFailure
                {
                    Message = "License signature validation error!",
                    HowToResolve = "The licence signature cannot be checked: this build carries a stand-in for Portable.Licensing."
                });
        }
    }
}
