/*
 * Wraps a single ErrorHandlingInstructions value, set once in the constructor and read-only
 * afterwards.
 */
namespace NIRS_brinelix_HAL.Base.Models.Errors
{
  using global::NIRS_brinelix_HAL.Base.Models;
  
  public class ErrorHandlingInstruction
  {
    public ErrorHandlingInstructions ErrorHandlingInstructions { get;  }

    public ErrorHandlingInstruction(ErrorHandlingInstructions errorHandlingInstruction)
    {
      this.ErrorHandlingInstructions = errorHandlingInstruction;
    }
  }
}
