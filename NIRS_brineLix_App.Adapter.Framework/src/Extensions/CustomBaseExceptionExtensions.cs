/*
 * Turns a framework CustomBaseException into the app's DataEvaluationException, which
 * DataEvaluationService throws. The message is looked up by ErrorIdentifier in the resource set
 * named by ResourceSource and filled with the exception's Parameters, and the original exception
 * is passed along with it.
 */
using System;
using System.Resources;
using NIRS_brineLix_App.Exceptions.DataEvaluation;
using NIRS_brineLix_App.Models.DataEvaluation;
using NIRS_brineLix_Framework.Exceptions;
using NIRS_brineLix_Framework.Models.Devices;

namespace NIRS_brineLix_App.Adapter.Framework.Extensions
{
    public static class CustomBaseExceptionExtensions
    {
        public static DataEvaluationException ConvertToDataEvaluationException(this CustomBaseException @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            // The source is the text before the first underscore: A_B_C yields A, and an
            // identifier without an underscore yields itself whole.
            var source = @this.ErrorIdentifier.Split('_')[0];

            var resourceManager = new ResourceManager(@this.ResourceSource);

            var message = string.Format(resourceManager.GetString(@this.ErrorIdentifier), @this.Parameters);
            return new DataEvaluationException(new DataEvaluationError(source, message), @this);
        }
    }
}
