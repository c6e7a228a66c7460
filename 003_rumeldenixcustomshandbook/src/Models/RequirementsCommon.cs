/*
 * Name-only models: NamedModel supplies Name, agreeing departments add nothing, and presented
 * document types add their mode codes.
 */
namespace ru.meldenix.customs.handbook.Models
{
  public abstract class NamedModel : INamedModel
  {
    public string Name { get; set; }
  }

  public class AgreeingDepartmentsModel: NamedModel, IAgreeingDepartmentsModel
  {
  }

  public class PresentedDocumentTypesModel : NamedModel, IPresentedDocumentTypesModel
  {
    public string DocumentModeCodes { get; set; }
  }
}
