<%@ WebService Language="C#" Class="BookCommunityService.DataService" %>
