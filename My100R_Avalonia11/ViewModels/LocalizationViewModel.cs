/*
 * Supplies the language selection view model. It resolves the settings and translation services
 * from Splat's locator and maps each handled language to the flag image path shown beside it.
 */
using AxisInfrastructure.ViewModels;
using BuildingBlocks.Services.Settings;
using BuildingBlocks.Services.Translation;
using Infrastructure.Extensions;
using Telbebex.CommonLibrary.Enums;
using System;

namespace My100R_Avalonia11.ViewModels
{
    public class LocalizationViewModel : AbstractLocalizationViewModel
    {
        public LocalizationViewModel() : base(
            Splat.Locator.Current.GetRequiredService<ISettingsService>(),
            Splat.Locator.Current.GetRequiredService<ITranslationService>())
        {
        }

        /// <summary>
        /// Matches lang.EnumValue against LanguageEnums and returns a path under /Assets/Flags; for
        /// example, strEn_EN gives /Assets/Flags/british.png. Note that strKa_GE maps to ge.png
        /// while strGe_DE maps to germany.png. Any language without a case here reaches the discard
        /// arm and throws NotImplementedException, so a language added to the enum also needs a
        /// line here.
        /// </summary>
        protected override string GetLanguageItemFlag(ELanguages lang) => lang.EnumValue switch
        {
            LanguageEnums.strBg_BG => "/Assets/Flags/bg.png",
            LanguageEnums.strEn_EN => "/Assets/Flags/british.png",
            LanguageEnums.strGe_DE => "/Assets/Flags/germany.png",
            LanguageEnums.strRu_RU => "/Assets/Flags/ru.png",
            LanguageEnums.strTr_TR => "/Assets/Flags/turkey.png",
            LanguageEnums.strAl_AL => "/Assets/Flags/albanian.png",
            LanguageEnums.strSr_SR => "/Assets/Flags/serbia.png",
            LanguageEnums.strRo_RO => "/Assets/Flags/romania.png",
            LanguageEnums.strGr_GR => "/Assets/Flags/greece.png",
            LanguageEnums.strHy_AM => "/Assets/Flags/armenian.png",
            LanguageEnums.strKa_GE => "/Assets/Flags/ge.png",
            LanguageEnums.strEs_ES => "/Assets/Flags/spain.png",
            LanguageEnums.strUk_UA => "/Assets/Flags/ua.png",
            LanguageEnums.strPl_PL => "/Assets/Flags/poland.png",
            LanguageEnums.strLv_LV => "/Assets/Flags/latvia.png",
            LanguageEnums.strFi_FI => "/Assets/Flags/finland.png",
            LanguageEnums.strAr_AR => "/Assets/Flags/sasaudiarabia.png",
            LanguageEnums.strTm_TM => "/Assets/Flags/turkmenistan.png",
            LanguageEnums.strFr_FR => "/Assets/Flags/france.png",
            LanguageEnums.strKk_KK => "/Assets/Flags/kazakhstan.png",
            _ => throw new NotImplementedException()
        };
    }
}
