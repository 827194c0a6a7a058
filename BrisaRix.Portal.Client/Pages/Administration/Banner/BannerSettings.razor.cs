/*
 * Runs an administration page where users in the Configurator role upload, edit and delete banner
 * images, each with a redirect URL and a new-tab flag, through a banner API over HttpClient. On
 * start it fetches every banner into bannerList. Clicking a list item copies it into newBanner,
 * the editable form state, and sets selectedBanner. Input events change newBanner and recompute
 * isFormChanged, which decides whether Cancel and Save appear. SaveBanner validates the URL,
 * creates or updates, then resets the form and reloads the list; request failures are stored in
 * fileUploadError, which the render method shows.
 */
using System.Linq.Expressions;
using System.Net.Http.Json;
using System.Text.RegularExpressions;
using BrisaRix.Portal.Client.ViewModels.Admin;
using BrisaRix.Portal.Client.Routing;
using BrisaRix.Portal.Client.Interfaces;
using BrisaRix.Portal.Client.ViewModels;
using BrisaRix.Portal.Client.Shared.Layouts;
using BrisaRix.Portal.Shared.Request.AdministrationController.BannersController;
using BrisaRix.Portal.Shared.Responses.BannersController;
using BrisaRix.Portal.Shared.Routing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;

namespace BrisaRix.Portal.Client.Pages.Administration.Banner;

/// <summary>
/// The route is limited to the Configurator role, and BuildRenderTree also wraps all markup in an
/// AuthorizeView, so only the Authorized fragment is ever drawn.
/// </summary>
[Authorize(Roles = "Configurator")]
[Layout(typeof(StudentLayout))]
[Route("/configuration/banner-settings")]
public class BannerSettings : ComponentBase
{
    /// <summary>
    /// Attribute name stamped onto every rendered element and inline markup string below; scoped
    /// style rules only match elements that carry it.
    /// </summary>
    private const string CssScope = "b-k2z5zr5rm4";

    [Inject]
    private IBreadcrumbService BreadcrumbService { get; set; } = null!;

    [Inject]
    private HttpClient HttpClient { get; init; } = null!;

    [Inject]
    private IStringLocalizer<BannerSettings> Localizer { get; init; } = null!;

    private readonly List<MenuBreadcrumbViewModel> _menuItems = new List<MenuBreadcrumbViewModel>();

    /// <summary>
    /// While Banners is null the list area shows skeleton placeholders; OnInitializedAsync replaces
    /// it with a non-null list.
    /// </summary>
    private BannerListViewModel bannerList = new BannerListViewModel();
    /// <summary>
    /// Holds the list item itself, not a copy; ToggleBannerSelection and GetBannerClass compare by
    /// reference against the items in bannerList.Banners.
    /// </summary>
    private BannerViewModel selectedBanner;
    /// <summary>
    /// Form state being edited; Id 0 means a banner not yet stored, which sends SaveBanner down the
    /// create path.
    /// </summary>
    private BannerViewModel newBanner = new BannerViewModel();
    /// <summary>
    /// Snapshot of the banner as loaded, taken separately from newBanner so form edits cannot alter
    /// it.
    /// </summary>
    private BannerViewModel originalBannerState = new BannerViewModel();

    /// <summary>
    /// Controls whether the Cancel and Save buttons are rendered.
    /// </summary>
    private bool isFormChanged;
    
    /// <summary>
    /// Set only by ValidateForm and cleared by ResetForm; drives the input's CSS class and the URL
    /// error message.
    /// </summary>
    private bool isRedirectUrlInvalid = false;
    /// <summary>
    /// One message slot shared by file reading and every API call; any non-null value is shown
    /// under the preview, and SaveBanner treats it as failure of the create or update.
    /// </summary>
    private string fileUploadError;

    protected override async Task OnInitializedAsync()
    {
        BreadcrumbService.PageName = Localizer["Banner Settings"];
        BreadcrumbService.PageUrl = ClientRouting.BannerConfigurationsRoute;

        // A null response body becomes an empty list rather than null, so the page shows the "no
        // banners" message instead of skeletons.
        var bannerListResponse = await HttpClient.GetFromJsonAsync<ResponseOfGetBanners>(ApiRouting.BannerControllerRoutes.GetAll());

        bannerList.Banners = bannerListResponse?.Banners.Select(b => new BannerViewModel
        {
            Id = b.Id,
            Image = b.Image,
            RedirectUrl = b.RedirectUrl,
            RedirectToNewTab = b.RedirectToNewTab
        }).ToList() ?? new List<BannerViewModel>();
    }

    /// <summary>
    /// Nothing is sent when the redirect URL fails validation; the flag set by ValidateForm makes
    /// the next render show the error instead.
    /// </summary>
    private async Task SaveBanner()
    {
        try
        {
            if (ValidateForm())
            {
                // Cleared first so that a message left by an earlier upload or request is not
                // mistaken below for a failure of this save.
                fileUploadError = null;
                if (newBanner.Id == 0)
                {
                    await CreateBanner();
                }
                else
                {
                    await UpdateBanner();
                }

                // CreateBanner and UpdateBanner report failure only through fileUploadError, so
                // returning here keeps the user's input in the form along with the error.
                if (fileUploadError != null)
                {
                    return;
                }

                ResetForm();
                
                // The list is reloaded from the server after a successful save so it reflects
                // stored data rather than the local edit.
                var bannerListResponse = await HttpClient.GetFromJsonAsync<ResponseOfGetBanners>(ApiRouting.BannerControllerRoutes.GetAll());
                bannerList.Banners = bannerListResponse?.Banners.Select(b => new BannerViewModel
                {
                    Id = b.Id,
                    Image = b.Image,
                    RedirectUrl = b.RedirectUrl,
                    RedirectToNewTab = b.RedirectToNewTab
                }).ToList() ?? new List<BannerViewModel>();
            }
        }
        catch (HttpRequestException ex)
        {
            // Network failures from the create, update or reload calls surface here as the shown
            // error text.
            fileUploadError = ex.Message;
        }
    }

    /// <summary>
    /// Sends the form fields without an Id; on success the banner returned in the response body,
    /// carrying its new Id, is appended to the local list.
    /// </summary>
    private async Task CreateBanner()
    {
        var request = new RequestOfCreateBanner()
        {
            Image = newBanner.Image,
            RedirectUrl = newBanner.RedirectUrl,
            RedirectToNewTab = newBanner.RedirectToNewTab
        };

        var result = await HttpClient.PostAsJsonAsync(ApiRouting.BannerControllerRoutes.Add(), request);

        if (result.IsSuccessStatusCode)
        {
            var banner = await result.Content.ReadFromJsonAsync<ResponseOfGetBanners.Banner>();
            bannerList.Banners.Add(new BannerViewModel()
            {
                Id = banner.Id,
                Image = banner.Image,
                RedirectUrl = banner.RedirectUrl,
                RedirectToNewTab = banner.RedirectToNewTab
            });
        }
        else
        {
            // The raw response body text becomes the displayed error.
            fileUploadError = await result.Content.ReadAsStringAsync();
        }
    }
    
    /// <summary>
    /// The banner's Id travels in the route; the request body carries only the editable fields.
    /// </summary>
    private async Task UpdateBanner()
    {
        var request = new BrisaRix.Portal.Shared.Requests.BannersController.RequestOfUpdateBanner()
        {
            Image = newBanner.Image,
            RedirectUrl = newBanner.RedirectUrl,
            RedirectToNewTab = newBanner.RedirectToNewTab
        };

        var result = await HttpClient.PutAsJsonAsync(ApiRouting.BannerControllerRoutes.Update(newBanner.Id), request);
        
        if (result.IsSuccessStatusCode)
        {
            // The list entry is replaced with the form object itself, so list and form share one
            // instance until ResetForm assigns a fresh newBanner.
            var banner = newBanner;
            
            var updateBannerInList = bannerList.Banners.FindIndex(b => b.Id == newBanner.Id);
            // FindIndex returns -1 when no banner has this Id, in which case the list is left
            // unchanged.
            if (updateBannerInList != -1)
            {
                bannerList.Banners[updateBannerInList] = banner;
            }
        }
        else
        {
            fileUploadError = await result.Content.ReadAsStringAsync();
        }
    }

    /// <summary>
    /// Returns the form to the new-banner state; also serves as the Cancel handler and as the
    /// deselect action when the selected banner is clicked again.
    /// </summary>
    private void ResetForm()
    {
        newBanner = new BannerViewModel();
        selectedBanner = null;
        isFormChanged = false;
        isRedirectUrlInvalid = false;
        fileUploadError = null;
    }

    /// <summary>
    /// Uses newBanner.Id, which LoadBanner copied from the selected item; the Delete button is only
    /// rendered while a banner is selected.
    /// </summary>
    private async Task DeleteBanner()
    {
        var response = await HttpClient.DeleteAsync(ApiRouting.BannerControllerRoutes.Delete(newBanner.Id));
        if (response.IsSuccessStatusCode)
        {
            bannerList.Banners.Remove(newBanner);
            ResetForm();

            // The list is rebuilt from the server after deletion, so the displayed list matches
            // stored data.
            var bannerListResponse = await HttpClient.GetFromJsonAsync<ResponseOfGetBanners>(ApiRouting.BannerControllerRoutes.GetAll());
            bannerList.Banners = bannerListResponse?.Banners.Select(b => new BannerViewModel
            {
                Id = b.Id,
                Image = b.Image,
                RedirectUrl = b.RedirectUrl,
                RedirectToNewTab = b.RedirectToNewTab
            }).ToList() ?? new List<BannerViewModel>();
        }
        else
        {
            var error = await response.Content.ReadAsStringAsync();
            fileUploadError = error;
        }
    }

    /// <summary>
    /// Clicking the already selected item (same reference) clears the form; clicking any other item
    /// loads it, replacing unsaved edits.
    /// </summary>
    private void ToggleBannerSelection(BannerViewModel banner)
    {
        if (selectedBanner == banner)
        {
            ResetForm();
        }
        else
        {
            LoadBanner(banner);
        }
    }

    /// <summary>
    /// Copies the banner into two new objects so typing in the form does not change the item shown
    /// in the list until a save succeeds.
    /// </summary>
    private void LoadBanner(BannerViewModel banner)
    {
        newBanner = new BannerViewModel()
        {
            Id = banner.Id,
            Image = banner.Image,
            RedirectUrl = banner.RedirectUrl,
            RedirectToNewTab = banner.RedirectToNewTab
        };

        originalBannerState = new BannerViewModel()
        {
            Id = banner.Id,
            Image = banner.Image,
            RedirectUrl = banner.RedirectUrl,
            RedirectToNewTab = banner.RedirectToNewTab
        };

        selectedBanner = banner;

        // Set right away so Cancel and Save appear for a loaded banner even before any field is
        // edited.
        isFormChanged = true;
    }

    /// <summary>
    /// Gives the selected item a highlight class; reference equality means only the exact list
    /// object matches.
    /// </summary>
    private string GetBannerClass(BannerViewModel banner)
    {
        return banner == selectedBanner ? "selected-banner" : string.Empty;
    }

    /// <summary>
    /// Bound to oninput, so this runs on every keystroke and the buttons' visibility follows the
    /// text as it is typed.
    /// </summary>
    private void OnRedirectUrlChanged(ChangeEventArgs e)
    {
        newBanner.RedirectUrl = e.Value.ToString();
        isFormChanged = CheckIfFormChanged();
    }

    private void OnCheckboxChanged(ChangeEventArgs e)
    {
        // The event value is cast directly, so it must arrive as a boolean.
        newBanner.RedirectToNewTab = (bool)e.Value;
        
        isFormChanged = CheckIfFormChanged();
    }

    /// <summary>
    /// Does not compare against originalBannerState; it is true whenever any field holds a value.
    /// Example: no image, empty URL and an unticked box give false, hiding Cancel and Save.
    /// </summary>
    private bool CheckIfFormChanged()
    {
        return (newBanner.Image != null && newBanner.Image.Length > 0) || 
               !string.IsNullOrEmpty(newBanner.RedirectUrl) || 
               newBanner.RedirectToNewTab;
    }

    /// <summary>
    /// Only the redirect URL is checked; a blank or whitespace URL counts as invalid without
    /// running the pattern.
    /// </summary>
    private bool ValidateForm()
    {
        isRedirectUrlInvalid = string.IsNullOrWhiteSpace(newBanner.RedirectUrl) ||
                               !IsValidUrl(newBanner.RedirectUrl);
        return !isRedirectUrlInvalid;
    }

    private bool IsValidUrl(string url)
    {
        var pattern = @"^(\/|https?:\/\/)[^\s/$.?#].[^\s]*$"; // Validation pour URL relative ou absolue
        var regex = new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
        return regex.IsMatch(url);
    }

    /// <summary>
    /// The class depends only on the isInvalid flag.
    /// </summary>
    private string GetInputClass(string value, bool isInvalid)
    {
        return isInvalid ? "input-field invalid-input" : "input-field input-white-border";
    }

    /// <summary>
    /// Errors are reset per pick, so only the outcome of the latest file is shown.
    /// </summary>
    private async Task OnInputFileChange(InputFileChangeEventArgs e)
    {
        fileUploadError = null;
        
        var file = e.File;

        // 512000 bytes is 500 × 1024, matching the 500KB in the message; larger files are rejected
        // before any data is read.
        if (file.Size > 512000)
        {
            fileUploadError = Localizer["The file size exceeds the 500KB limit."];
            return;
        }

        try
        {
            // The same limit is passed to OpenReadStream, which throws if the stream turns out
            // longer, landing in the catch below.
            using var stream = file.OpenReadStream(maxAllowedSize: 512000);
            using var ms = new MemoryStream();
            await stream.CopyToAsync(ms);
            // The bytes are stored before the extension check, so the check below must clear them
            // again when the name is rejected.
            newBanner.Image = ms.ToArray();
            isFormChanged = CheckIfFormChanged();
        }
        catch (Exception ex)
        {
            fileUploadError = "Error uploading file: " + ex.Message;
        }

        // Runs even after a read error and overwrites that message when the extension is also
        // rejected.
        if (!IsValidImage(file))
        {
            fileUploadError = Localizer["Invalid file format. Only image files are allowed."];
            newBanner.Image = null;
        }
    }

    /// <summary>
    /// Judges the file by its name alone, case-insensitively: "Photo.PNG" gives ".png" and passes,
    /// while a name with no extension gives "" and fails.
    /// </summary>
    private bool IsValidImage(IBrowserFile file)
    {
        var validExtensions = new[] { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };

        var extension = Path.GetExtension(file.Name).ToLowerInvariant();

        return validExtensions.Contains(extension);
    }

    /// <summary>
    /// Sequence numbers are fixed per source position so Blazor's diffing can match frames between
    /// renders; the authentication state passed to the fragment is not used.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AuthorizeView>(0);
        builder.AddComponentParameter(1, "Authorized", (RenderFragment<AuthenticationState>)(context => BuildAuthorizedContent));
        builder.CloseComponent();
    }

    private void BuildAuthorizedContent(RenderTreeBuilder builder)
    {
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "container portal-container");
        builder.AddAttribute(4, CssScope);

        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "form-container");
        builder.AddAttribute(7, CssScope);

        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "banner-settings");
        builder.AddAttribute(10, CssScope);

        builder.OpenElement(11, "h2");
        builder.AddAttribute(12, "class", "title");
        builder.AddAttribute(13, CssScope);
        builder.AddContent(14, Localizer["Upload Banner"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(15, "\n");

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "upload-container");
        builder.AddAttribute(18, CssScope);
        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "upload-container");
        builder.AddAttribute(21, CssScope);
        builder.OpenElement(22, "label");
        builder.AddAttribute(23, "class", "btn-upload");
        builder.AddAttribute(24, "for", "file-upload");
        builder.AddAttribute(25, "style", "display:flex; align-items:center;");
        builder.AddAttribute(26, CssScope);
        // Raw markup is not stamped automatically, so the scope attribute is written into the icon
        // tag by hand.
        builder.AddMarkupContent(27, $"<i class=\"fa-solid fa-download\" style=\"margin-right:10px;\" {CssScope}></i> ");
        builder.AddContent(28, Localizer["Upload new banner"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(29, "\n");
        // The input is hidden; the label above opens it because its "for" matches the id
        // "file-upload".
        builder.OpenComponent<InputFile>(30);
        builder.AddComponentParameter(31, "id", "file-upload");
        builder.AddComponentParameter(32, "style", "display:none;");
        builder.AddComponentParameter(33, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnInputFileChange));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(34, "\n");

        builder.OpenElement(35, "div");
        builder.AddAttribute(36, "class", "drag-area");
        builder.AddAttribute(37, CssScope);
        // A null or empty image shows the "No banner loaded." text instead of a preview.
        if (newBanner.Image != null && newBanner.Image.Length != 0)
        {
            builder.OpenElement(38, "img");
            // Previewed as a base64 data URI labelled PNG, whatever the uploaded file's extension.
            builder.AddAttribute(39, "src", "data:image/png;base64," + Convert.ToBase64String(newBanner.Image));
            builder.AddAttribute(40, "alt", "Banner Preview");
            builder.AddAttribute(41, "class", "banner-image");
            builder.AddAttribute(42, CssScope);
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(43, "p");
            builder.AddAttribute(44, CssScope);
            builder.AddContent(45, Localizer["No banner loaded."].Value);
            builder.CloseElement();
        }
        builder.CloseElement();

        if (fileUploadError != null)
        {
            builder.OpenElement(46, "p");
            builder.AddAttribute(47, "class", "error-text");
            builder.AddAttribute(48, CssScope);
            builder.AddContent(49, fileUploadError);
            builder.CloseElement();
        }

        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "input-container");
        builder.AddAttribute(52, CssScope);
        builder.OpenElement(53, "label");
        builder.AddAttribute(54, "for", "redirect-link");
        builder.AddAttribute(55, CssScope);
        builder.AddContent(56, Localizer["Banner redirects to:"].Value);
        builder.CloseElement();
        builder.AddMarkupContent(57, "\n");
        builder.OpenElement(58, "input");
        builder.AddAttribute(59, "id", "redirect-link");
        builder.AddAttribute(60, "class", GetInputClass(newBanner.RedirectUrl, isRedirectUrlInvalid));
        builder.AddAttribute(61, "placeholder", "URL");
        builder.AddAttribute(62, "value", newBanner.RedirectUrl);
        // Uses oninput rather than onchange so validation styling and button visibility update per
        // keystroke.
        builder.AddAttribute(63, "oninput", EventCallback.Factory.Create<ChangeEventArgs>(this, OnRedirectUrlChanged));
        builder.AddAttribute(64, CssScope);
        builder.CloseElement();
        if (isRedirectUrlInvalid)
        {
            builder.OpenElement(65, "p");
            builder.AddAttribute(66, "class", "error-text");
            builder.AddAttribute(67, CssScope);
            builder.AddContent(68, Localizer["This field is required and should be a valid URL."].Value);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(69, "\n");

        builder.OpenElement(70, "div");
        builder.AddAttribute(71, "class", "checkbox-container");
        builder.AddAttribute(72, "style", "display:flex; align-items:center;");
        builder.AddAttribute(73, CssScope);
        // ValueChanged writes the new state straight into newBanner, and ValueExpression tells the
        // input which field it is bound to.
        builder.OpenComponent<InputCheckbox>(74);
        builder.AddComponentParameter(75, "id", "new-tab");
        builder.AddComponentParameter(76, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, OnCheckboxChanged));
        builder.AddComponentParameter(77, "style", "margin-right:10px;");
        builder.AddComponentParameter(78, "Value", newBanner.RedirectToNewTab);
        builder.AddComponentParameter(79, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => newBanner.RedirectToNewTab = value));
        builder.AddComponentParameter(80, "ValueExpression", (Expression<Func<bool>>)(() => newBanner.RedirectToNewTab));
        builder.CloseComponent();
        builder.AddMarkupContent(81, "\n");
        builder.OpenElement(82, "label");
        builder.AddAttribute(83, "for", "new-tab");
        builder.AddAttribute(84, CssScope);
        builder.AddContent(85, Localizer["Opens in new tab"].Value);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(86, "\n");

        builder.OpenElement(87, "div");
        builder.AddAttribute(88, "class", "button-container");
        builder.AddAttribute(89, CssScope);
        // Delete is offered only while a list item is selected.
        if (selectedBanner != null)
        {
            builder.OpenElement(90, "button");
            builder.AddAttribute(91, "class", "delete-btn");
            builder.AddAttribute(92, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteBanner));
            builder.AddAttribute(93, CssScope);
            builder.AddContent(94, Localizer["Delete"].Value);
            builder.CloseElement();
        }
        // Cancel and Save appear together, only when isFormChanged is true.
        if (isFormChanged)
        {
            builder.OpenElement(95, "button");
            builder.AddAttribute(96, "class", "cancel-btn");
            builder.AddAttribute(97, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ResetForm));
            builder.AddAttribute(98, CssScope);
            builder.AddContent(99, Localizer["Cancel"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(100, "\n");
            builder.OpenElement(101, "button");
            builder.AddAttribute(102, "class", "save-btn");
            builder.AddAttribute(103, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveBanner));
            builder.AddAttribute(104, CssScope);
            builder.AddContent(105, Localizer["Save"].Value);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(106, "\n");

        builder.OpenElement(107, "div");
        builder.AddAttribute(108, "class", "uploaded-banners");
        builder.AddAttribute(109, CssScope);
        // Three states: null Banners shows seven skeleton placeholders, an empty list shows a
        // message, otherwise each banner is listed.
        if (bannerList.Banners == null)
        {
            builder.AddMarkupContent(110, string.Concat(Enumerable.Repeat($"<div class=\"skeleton\" {CssScope}></div>\n", 7)));
        }
        else if (!bannerList.Banners.Any())
        {
            builder.OpenElement(111, "p");
            builder.AddAttribute(112, CssScope);
            builder.AddContent(113, Localizer["No banners to display."].Value);
            builder.CloseElement();
        }
        else
        {
            builder.OpenElement(114, "ul");
            builder.AddAttribute(115, CssScope);
            foreach (var banner in bannerList.Banners)
            {
                builder.OpenElement(116, "li");
                // Each item's handler captures that iteration's banner, so clicking an item
                // toggles that exact object.
                builder.AddAttribute(117, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ToggleBannerSelection(banner)));
                builder.AddAttribute(118, "class", GetBannerClass(banner));
                builder.AddAttribute(119, CssScope);
                builder.OpenElement(120, "img");
                // Each listed banner needs a non-null Image here, since Convert.ToBase64String
                // does not accept null.
                builder.AddAttribute(121, "src", "data:image/png;base64," + Convert.ToBase64String(banner.Image));
                builder.AddAttribute(122, "alt", Localizer["Banner"].Value);
                builder.AddAttribute(123, CssScope);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
    }
}
